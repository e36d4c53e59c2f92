/*
 * Waves a water mesh. OnStart groups vertex indices by identical position, so split vertices stay
 * joined. OnUpdate raises each vertex's Y by a sine of its Z, the elapsed time and its group's
 * order, then writes the whole array back to the mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterSurfaceAnimation : VertexAnimation
{
	private Vector3[] m_allCopy;

	private Dictionary<Vector3, List<VertexInfo>> m_sharedVerts;
	
	public WaterSurfaceAnimation()
	{
		
	}

	protected override void OnStart()
	{
		m_allCopy = (Vector3[])m_allVertices.Clone();

		m_sharedVerts = new Dictionary<Vector3, List<VertexInfo>>();

		var maxZ = 0f;
		var minZ = 0f;

		for (int i = 0; i < m_allCopy.Length; i++)
		{
			var pos = m_allCopy[i];

			minZ = pos.z < minZ ? pos.z : minZ;
			maxZ = pos.z > maxZ ? pos.z : maxZ;

			if (m_sharedVerts.ContainsKey(pos))
			{
				m_sharedVerts[pos].Add(new VertexInfo(i, pos));
			}
			else
			{
				var list = new List<VertexInfo> ();
				list.Add(new VertexInfo(i, pos));
				m_sharedVerts.Add(pos, list);
			}
		}
	}

	protected override void OnUpdate()
	{
		m_time += Time.deltaTime;
		var j = 0;
		foreach (var pos in m_sharedVerts.Keys)
		{
			j ++;
			var list = m_sharedVerts[pos];
			foreach(var vertInfo in list)
			{
				var i = vertInfo.vertexIndex;
				var vertPos = vertInfo.vertexPosition;
				var orgPos = m_allVertices[i];
				var dis = vertPos.z;
				// j numbers the groups from 1 in dictionary order, and the ratio is j times (1 -
				// z): for j = 3 and z = 0.5 it is 1.5, a phase of 0.75.
				var offsetRatio = j * (2f - (1f + vertPos.z));
				var timeOffset = m_time;
				var spd = speed;
				var mag = magnitude;
				var delayStart = 0f;
				var durationRatio = 2f - delayStart;
				// With delayStart at 0 the amplitude is twice magnitude; heights build on the
				// cached originals, so they never accumulate.
				var newY = Mathf.Sin(dis * offsetRatio + timeOffset * spd) * (mag * durationRatio);
				vertPos.y = orgPos.y + newY;
				m_allCopy[i] = vertPos;	
			}
			
		}

		m_meshFilter.mesh.vertices = m_allCopy;
	}
}
