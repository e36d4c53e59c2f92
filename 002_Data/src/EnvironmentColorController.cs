/*
 * Tints the world for each moment of the game (run, menus, coin magnet, level-up screens...).
 * Each EnvironmentColorType has a fog and an ambient light colour; ChangeEnvironmentColors blends
 * from the current colours to the chosen set over the given time (at once for 0).
 */
using UnityEngine;
using System;

/// <summary>
/// Each call snapshots the current RenderSettings fog and ambient colours as the start of a blend
/// and takes the target pair from the table; Update then advances the blend each frame through
/// Apply, which writes both colours and stops the blend once it is complete. The static Instance is
/// set in Awake.
/// </summary>
public class EnvironmentColorController : MonoBehaviour {

	[Serializable]
	public class EnvironmentColors {
		public EnvironmentColorType type;
		public Color fogColor;
		public Color ambientColor;

		public EnvironmentColors(EnvironmentColorType type, Color fogColor, Color ambientColor) {
			this.type = type;
			this.fogColor = fogColor;
			this.ambientColor = ambientColor;
		}
	}

	public static EnvironmentColorController Instance { get; private set; }

	// Blend time when none is given.
	public float defaultChangeTime = 1.0f;

	/// <summary>
	/// GetColors takes the first entry of a type, so a duplicate type is never used, and a type
	/// missing from the table makes ChangeEnvironmentColors do nothing.
	/// </summary>
	public EnvironmentColors[] environmentColors = new EnvironmentColors[] {
		new EnvironmentColors(EnvironmentColorType.WARRIOR_GAMEPLAY, new Color(0.93f, 0.78f, 0.58f), new Color(0.80f, 0.75f, 0.70f)),
		new EnvironmentColors(EnvironmentColorType.HEART, new Color(0.95f, 0.62f, 0.62f), new Color(0.80f, 0.70f, 0.70f)),
		new EnvironmentColors(EnvironmentColorType.VISION, new Color(0.62f, 0.72f, 0.95f), new Color(0.70f, 0.72f, 0.80f)),
		new EnvironmentColors(EnvironmentColorType.LEVEL_UP, new Color(0.55f, 0.85f, 0.95f), new Color(0.85f, 0.85f, 0.90f)),
		new EnvironmentColors(EnvironmentColorType.MYSTERY_BOX, new Color(0.70f, 0.55f, 0.90f), new Color(0.80f, 0.75f, 0.85f)),
		new EnvironmentColors(EnvironmentColorType.LIFE_FORCE, new Color(0.60f, 0.90f, 0.60f), new Color(0.75f, 0.85f, 0.75f)),
		new EnvironmentColors(EnvironmentColorType.WARRIOR, new Color(0.93f, 0.78f, 0.58f), new Color(0.80f, 0.75f, 0.70f)),
		new EnvironmentColors(EnvironmentColorType.WARRIOR_MENUS, new Color(0.85f, 0.70f, 0.55f), new Color(0.75f, 0.70f, 0.65f)),
		new EnvironmentColors(EnvironmentColorType.UNLOCK, new Color(0.95f, 0.85f, 0.50f), new Color(0.85f, 0.80f, 0.70f)),
		new EnvironmentColors(EnvironmentColorType.HIGH_SCORE, new Color(0.95f, 0.70f, 0.40f), new Color(0.85f, 0.75f, 0.65f)),
		new EnvironmentColors(EnvironmentColorType.COIN_MAGNET, new Color(0.98f, 0.85f, 0.35f), new Color(0.90f, 0.80f, 0.60f))
	};

	private Color m_fromFog;
	private Color m_fromAmbient;
	private Color m_toFog;
	private Color m_toAmbient;
	private float m_changeTime;
	private float m_elapsed;
	private bool m_changing;

	void Awake() {
		Instance = this;
	}

	public void ChangeEnvironmentColors(EnvironmentColorType type) {
		ChangeEnvironmentColors(type, defaultChangeTime);
	}

	public void ChangeEnvironmentColors(EnvironmentColorType type, float time) {
		EnvironmentColors colors = GetColors(type);
		if(colors == null) {
			return;
		}
		// Starting from the live colours means a new call during a blend continues from the
		// half-blended colours instead of jumping.
		m_fromFog = RenderSettings.fogColor;
		m_fromAmbient = RenderSettings.ambientLight;
		m_toFog = colors.fogColor;
		m_toAmbient = colors.ambientColor;
		m_changeTime = time;
		m_elapsed = 0.0f;
		m_changing = true;
		// With time at or below 0, Apply(1) ends the blend right away, so Update never divides by
		// this zero time.
		if(time <= 0.0f) {
			Apply(1.0f);
		}
	}

	void Update() {
		if(m_changing) {
			// Scaled time, so a pause (time scale near 0) also holds the blend. With a 1 second
			// blend, 0.25 s in gives progress 0.25, a quarter of the way to the target colours.
			m_elapsed += Time.deltaTime;
			Apply(m_elapsed / m_changeTime);
		}
	}

	private void Apply(float progress) {
		// The clamp absorbs the last frame's overshoot: 1.02 s into a 1 s blend gives exactly the
		// target colours and ends the blend.
		progress = Mathf.Clamp01(progress);
		RenderSettings.fogColor = m_fromFog + (m_toFog - m_fromFog) * progress;
		RenderSettings.ambientLight = m_fromAmbient + (m_toAmbient - m_fromAmbient) * progress;
		m_changing = progress < 1.0f;
	}

	private EnvironmentColors GetColors(EnvironmentColorType type) {
		for(int i = 0; i < environmentColors.Length; i++) {
			if(environmentColors[i].type == type) {
				return environmentColors[i];
			}
		}
		return null;
	}
}
