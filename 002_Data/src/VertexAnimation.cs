/*
 * Base for per-vertex mesh effects: Start caches the renderer, mesh filter and vertex positions,
 * then calls OnStart; each Update calls OnUpdate.
 */
using UnityEngine;

public class VertexAnimation : MonoBehaviour
{
	public float magnitude;
	public float speed;
	
	protected float m_time;
	
	protected MeshFilter m_meshFilter;
	protected MeshRenderer m_renderer;

	protected Vector3[] m_allVertices;
	
	void Start ()
	{
		m_renderer = GetComponent<MeshRenderer>();
		m_meshFilter = GetComponent<MeshFilter>();
		m_allVertices = m_meshFilter.mesh.vertices;
		OnStart();
	}

	void Update()
	{
		OnUpdate ();
	}

	protected virtual void OnStart()
	{
	}

	protected virtual void OnUpdate()
	{
	}
	
	protected float RoundToDecimal(float floatValue, int decimalPlaces)
	{
		var p = Mathf.Pow(10,decimalPlaces);
		// Truncates rather than rounds: 2.718 with 2 places gives 2.71.
		return ((int)(floatValue * p)) / p;
	}
	
	
}
