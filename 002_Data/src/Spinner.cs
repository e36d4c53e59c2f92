/*
 * Rotates the object about Y once every 100 seconds, wrapping its phase to zero after each turn.
 */
using UnityEngine;

public class Spinner :
	MonoBehaviour
{
	private float m_time = 0;
	
	void Start ()
	{
	}

	void Update()
	{
		m_time += Time.deltaTime * 0.01f;

		if (m_time > 1)
		{
			m_time = 0;
		}

		transform.rotation = Quaternion.Euler(Vector3.up * m_time * 360);
	}
}
