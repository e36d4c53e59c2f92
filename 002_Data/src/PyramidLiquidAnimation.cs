/*
 * Drives the surface of a pyramid-shaped liquid mesh. Vertices near the base stay fixed, while the
 * rest are lifted each frame to the fill height plus a sine ripple. Each lifted vertex is then
 * pulled inward by its height so it stays inside the sloped walls. OnStart splits the vertices and
 * measures the base once, and OnUpdate reads the fillPct, magnitude and speed that AnimateFill
 * tweens or InitFill sets.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PyramidLiquidAnimation : VertexAnimation
{
	[Range(0.077f, 0.95f)]
	public float fillPct;

	public float maxHeight = 4.4f;
	
	private List<VertexInfo> m_topVertices;
	private List<VertexInfo> m_bottomVertices;
	
	private float m_topPosX;
	private float m_topNegX;
	private float m_topPosZ;
	private float m_topNegZ;
	
	private float m_bottomPosX;
	private float m_bottomNegX;
	private float m_bottomPosZ;
	private float m_bottomNegZ;
	
	private float m_bottomWidth;
	
	#region Override Functions
	
	protected override void OnStart()
	{
		magnitude = 0.05f;
		speed = 1.4f;
		
		m_topVertices = new List<VertexInfo>();
		m_bottomVertices = new List<VertexInfo>();
		
		for (int i = 0; i < m_allVertices.Length; i++)
		{
			Vector3 vertex = m_allVertices[i];
			
			// Vertices within 0.05 of the base form the fixed floor; every other vertex is surface
			// and is rewritten every frame.
			if (vertex.y < 0.05f)
				m_bottomVertices.Add(new VertexInfo(i, vertex));
			else
				m_topVertices.Add(new VertexInfo(i, vertex));
			
			m_allVertices[i] = vertex;
		}
		
		GetDimensions();
	}
	
	protected override void OnUpdate()
	{
		// Squaring speed makes the ripple phase advance about 1.96 per second at the default 1.4.
		m_time += Time.deltaTime * Mathf.Pow(speed, 2);
		
		for (int i = 0; i < m_topVertices.Count; i++)
		{
			VertexInfo vInfo = m_topVertices [i];
			
			// Starting from the stored rest position keeps the scaling below from compounding
			// across frames.
			Vector3 vertex = vInfo.vertexPosition;			
			float newY = maxHeight*fillPct;
			
			// The phase uses the rest x, so vertices along x ride different points of one
			// travelling wave.
			float wave = Mathf.Sin(vertex.x + m_time) * magnitude;
			vertex.y = newY + wave;
			
			CalculateVertex(ref vertex);
			
			m_allVertices[vInfo.vertexIndex] = vertex;
		}
		
		m_meshFilter.mesh.vertices = m_allVertices;
	}
	
	#endregion
	
	private void GetDimensions()
	{
		foreach (VertexInfo vInfo in m_topVertices)
		{
			Vector3 vertex = vInfo.vertexPosition;
			
			m_topNegX = vertex.x < m_topNegX ? vertex.x : m_topNegX;
			m_topPosX = vertex.x > m_topPosX ? vertex.x : m_topPosX;
			
			m_topNegZ = vertex.z < m_topNegZ ? vertex.z : m_topNegZ;
			m_topPosZ = vertex.z > m_topPosZ ? vertex.z : m_topPosZ;
		}
		
		foreach (VertexInfo vInfo in m_bottomVertices)
		{
			Vector3 vertex = vInfo.vertexPosition;
			
			m_bottomNegX = vertex.x < m_bottomNegX ? vertex.x : m_bottomNegX;
			m_bottomPosX = vertex.x > m_bottomPosX ? vertex.x : m_bottomPosX;
			
			m_bottomNegZ = vertex.z < m_bottomNegZ ? vertex.z : m_bottomNegZ;
			m_bottomPosZ = vertex.z > m_bottomPosZ ? vertex.z : m_bottomPosZ;
		}
		
		m_topNegX = RoundToDecimal(m_topNegX, 2);
		m_topPosX = RoundToDecimal(m_topPosX, 2);
		
		m_topNegZ = RoundToDecimal(m_topNegZ, 2);
		m_topPosZ = RoundToDecimal(m_topPosZ, 2);
		
		m_bottomNegX = RoundToDecimal(m_bottomNegX, 2);
		m_bottomPosX = RoundToDecimal(m_bottomPosX, 2);
		
		m_bottomNegZ = RoundToDecimal(m_bottomNegZ, 2);
		m_bottomPosZ = RoundToDecimal(m_bottomPosZ, 2);
		
		m_bottomWidth = m_bottomPosX - m_bottomNegX;
	}
	
	private void CalculateVertex(ref Vector3 vertex)
	{
		// get the triangle
		float triBase = m_bottomWidth * 0.5f;
		float triHeight = maxHeight;
		
		float x = GetHypotenuseX(triHeight, triBase, vertex.y);
		
		// This works out to 1 - y/maxHeight. With fillPct 0.5 and maxHeight 4.4, y is about 2.2,
		// so x and z shrink to half, and they reach zero at the apex.
		float scale = x / (triBase);
		
		vertex.x *= scale;
		vertex.z *= scale;
	}

	private float GetHypotenuseX(float triHeight, float triBase, float vCoord)
	{
		Vector2 triPeak = new Vector2(0, triHeight);
		Vector2 triBaseRight = new Vector2(triBase, 0);
		
		// get the slope
		float slope = (triPeak.y - triBaseRight.y) / (triPeak.x - triBaseRight.x);
		float yIntercept = triHeight;
		
		float result = vCoord;
		// Solves the wall line from (0, triHeight) to (triBase, 0) for x, giving triBase*(1 -
		// vCoord/triHeight).
		float hCoord = (result-yIntercept)/slope;
		
		return hCoord;
	}

	private float GetHypotenuseY(float triHeight, float triBase, float hCoord)
	{
		Vector2 triPeak = new Vector2(0, triHeight);
		Vector2 triBaseRight = new Vector2(triBase, 0);
		
		// get the slope
		float slope = (triPeak.y - triBaseRight.y) / (triPeak.x - triBaseRight.x);
		float yIntercept = triHeight;
		
		// Inverse of GetHypotenuseX: the wall height at horizontal distance hCoord.
		float vCoord = slope * (hCoord) + yIntercept;
		
		return vCoord;
	}
	
	#region Public Functions
	
	public void AnimateFill(float fillValue)
	{
		ClampFill (ref fillValue);
		
		float duration = 2.0f;
		
		// Fill eases in over 2 seconds, while the wave tweens yoyo out and back, so ripples peak
		// as the level changes and calm over 4 seconds in total.
		DOTween.To(()=> fillPct, x=> fillPct = x, fillValue, duration)
			.SetEase(Ease.InOutSine);

		// The yoyo returns to the magnitude held when the call was made, so a call made
		// mid-animation settles on a raised value.
		DOTween.To(()=> magnitude, x=> magnitude = x, 0.2f, duration)
			.SetLoops (2, LoopType.Yoyo)
			.SetEase(Ease.InOutSine);

		DOTween.To(()=> speed, x=> speed = x, 2.0f, duration)
			.SetLoops (2, LoopType.Yoyo)
			.SetEase(Ease.InOutSine);
	}

	public void InitFill(float fillValue)
	{
		ClampFill (ref fillValue);

		fillPct = fillValue;
	}
	#endregion
	
	#region Private Functions
	
	private void ClampFill(ref float fillValue)
	{
		// Same bounds as the Range attribute on fillPct.
		fillValue = Mathf.Clamp (fillValue, 0.077f, 0.95f);
	}
	#endregion
}
