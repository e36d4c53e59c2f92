/*
 * Pairs a vertex's index in the mesh array with its position, stored at creation.
 */
using UnityEngine;

public class VertexInfo
{
	public int vertexIndex;
	public Vector3 vertexPosition;

	public VertexInfo(int vertexIndex, Vector3 vertexPosition)
	{
		this.vertexIndex = vertexIndex;
		this.vertexPosition = vertexPosition;
	}
}
