/*
 * The clouds of the high score screen's sky. Animate sets every child cloud drifting sideways,
 * each wrapping back to the other side once it has travelled wrapDistance; Reset stops them and
 * puts them back where they were.
 */
using UnityEngine;

public class HighScoreClouds : MonoBehaviour {

	public float speed = 2.0f;
	public float wrapDistance = 40.0f;

	private Transform[] m_clouds;
	private Vector3[] m_initialPositions;
	private bool m_animating;

	public void Animate() {
		CacheClouds();
		m_animating = true;
	}

	public void Reset() {
		CacheClouds();
		m_animating = false;
		for(int i = 0; i < m_clouds.Length; i++) {
			m_clouds[i].localPosition = m_initialPositions[i];
		}
	}

	void Update() {
		if(!m_animating) {
			return;
		}
		for(int i = 0; i < m_clouds.Length; i++) {
			Vector3 position = m_clouds[i].localPosition;
			position.x += speed * Time.deltaTime;
			if(position.x > m_initialPositions[i].x + wrapDistance) {
				position.x -= 2.0f * wrapDistance;
			}
			m_clouds[i].localPosition = position;
		}
	}

	private void CacheClouds() {
		if(m_clouds != null) {
			return;
		}
		Transform thisTransform = transform;
		m_clouds = new Transform[thisTransform.childCount];
		m_initialPositions = new Vector3[m_clouds.Length];
		for(int i = 0; i < m_clouds.Length; i++) {
			m_clouds[i] = thisTransform.GetChild(i);
			m_initialPositions[i] = m_clouds[i].localPosition;
		}
	}
}
