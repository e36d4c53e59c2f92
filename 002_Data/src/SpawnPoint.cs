/*
 * Exposes the world position of an assigned transform as a spawn location.
 */
using UnityEngine;

public class SpawnPoint : PSBehaviour
{
	public Transform m_spawnPoint;	

	public Vector3 GetPosition()
	{
		return m_spawnPoint.position;
	}
}
