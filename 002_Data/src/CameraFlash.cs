/*
 * White flash over the camera's view, shown when the shield breaks. Flash makes the overlay
 * fully opaque, and it then fades out over fadeTime (real time, so a pause does not hold it).
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraFlash : MonoBehaviour {

	public float fadeTime = 0.5f;

	private Graphic m_overlay;
	private float m_alpha;

	void Awake() {
		m_overlay = GetComponent<Graphic>();
		SetAlpha(0.0f);
	}

	public void Flash() {
		SetAlpha(1.0f);
	}

	void Update() {
		if(m_alpha > 0.0f) {
			SetAlpha(Mathf.Max(0.0f, m_alpha - Time.unscaledDeltaTime / fadeTime));
		}
	}

	private void SetAlpha(float alpha) {
		m_alpha = alpha;
		if(m_overlay != null) {
			Color color = m_overlay.color;
			color.a = alpha;
			m_overlay.color = color;
			m_overlay.enabled = alpha > 0.0f;
		}
	}
}
