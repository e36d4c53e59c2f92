/*
 * Stand-in for the LeanTween tweening plug-in (LeanTween, LTDescr, LeanTweenType, LeanTweenPath), written
 * for this game's headless build from its callers (CameraAnimation, StateDropIn, StateEagleDropIn,
 * StateGiftToSpirit, LTAnimations). Moves along a path really run on the player loop's clock: a hidden
 * runner object (made on first use, and again after Engine.Reset() destroyed it) advances them each frame
 * by Time.deltaTime; after the delay setOnStart is called, the object follows the path along the ease,
 * ends exactly on its last point, and setOnComplete is called.
 * A path is read in groups of four points (start, two control points, end) as cubic Bezier curves;
 * a point list that is not such groups is followed point to point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInSine, easeOutSine, easeInOutSine, easeOutQuint }

public class LTDescr
{
	internal GameObject m_gameObject;
	internal Vector3[] m_path;
	internal bool m_local, m_orientToPath, m_started, m_done;
	internal float m_time, m_delay, m_elapsed;
	internal LeanTweenType m_ease = LeanTweenType.linear;
	internal Action m_onStart, m_onComplete;

	public LTDescr setDelay(float delay) { m_delay = delay; return this; }
	public LTDescr setEase(LeanTweenType ease) { m_ease = ease; return this; }
	public LTDescr setOrientToPath(bool doesOrient) { m_orientToPath = doesOrient; return this; }
	public LTDescr setOnStart(Action onStart) { m_onStart = onStart; return this; }
	public LTDescr setOnComplete(Action onComplete) { m_onComplete = onComplete; return this; }

	// returns whether it has finished
	internal bool Update(float deltaTime)
	{
		if (m_gameObject == null) return true;	// destroyed
		m_elapsed += deltaTime;
		if (m_elapsed < m_delay) return false;
		if (!m_started)
		{
			m_started = true;
			if (m_onStart != null) m_onStart();
		}
		float t = m_time <= 0f ? 1f : Mathf.Min((m_elapsed - m_delay) / m_time, 1f);
		if (m_path.Length > 0)
		{
			Transform tr = m_gameObject.transform;
			Vector3 before = m_local ? tr.localPosition : tr.position;
			Vector3 point = t >= 1f ? m_path[m_path.Length - 1] : PointAt(Evaluate(m_ease, t));
			if (m_local) tr.localPosition = point;
			else tr.position = point;
			if (m_orientToPath && point != before) tr.rotation = Quaternion.LookRotation(point - before);
		}
		if (t < 1f) return false;
		m_done = true;
		if (m_onComplete != null) m_onComplete();
		return true;
	}

	Vector3 PointAt(float u)
	{
		int n = m_path.Length;
		bool bezier = n >= 4 && n % 4 == 0;
		int segments = bezier ? n / 4 : n - 1;
		if (segments <= 0) return m_path[0];
		float s = Mathf.Clamp(u, 0f, 1f) * segments;
		int i = Mathf.Min((int)s, segments - 1);
		float f = s - i;
		if (!bezier) return m_path[i] + (m_path[i + 1] - m_path[i]) * f;
		Vector3 p0 = m_path[i * 4], c1 = m_path[i * 4 + 1], c2 = m_path[i * 4 + 2], p1 = m_path[i * 4 + 3];
		float g = 1f - f;
		return p0 * (g * g * g) + c1 * (3f * g * g * f) + c2 * (3f * g * f * f) + p1 * (f * f * f);
	}

	static float Evaluate(LeanTweenType ease, float t)
	{
		float halfPi = Mathf.PI / 2f;
		switch (ease)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
			case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * halfPi);
			case LeanTweenType.easeOutSine: return Mathf.Sin(t * halfPi);
			case LeanTweenType.easeInOutSine: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
			case LeanTweenType.easeOutQuint: return 1f - Mathf.Pow(1f - t, 5f);
			default: return t;
		}
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> s_tweens = new List<LTDescr>();
	static LeanTweenRunner s_runner;

	public static LTDescr move(GameObject gameObject, Vector3[] path, float time) { return Add(gameObject, path, time, false); }
	public static LTDescr moveLocal(GameObject gameObject, Vector3[] path, float time) { return Add(gameObject, path, time, true); }

	public static bool isTweening(GameObject gameObject)
	{
		foreach (LTDescr d in s_tweens)
			if (!d.m_done && ReferenceEquals(d.m_gameObject, gameObject)) return true;
		return false;
	}

	public static void cancel(GameObject gameObject) { s_tweens.RemoveAll(d => ReferenceEquals(d.m_gameObject, gameObject)); }

	public static void cancelAll(bool callComplete)
	{
		LTDescr[] all = s_tweens.ToArray();
		s_tweens.Clear();
		if (callComplete)
			foreach (LTDescr d in all)
				if (d.m_onComplete != null) d.m_onComplete();
	}

	static LTDescr Add(GameObject gameObject, Vector3[] path, float time, bool local)
	{
		if (s_runner == null)
		{
			// none yet, or Engine.Reset() destroyed it together with the objects the old tweens moved
			s_tweens.Clear();
			GameObject go = new GameObject("[LeanTween]");
			go.hideFlags = HideFlags.HideInHierarchy;
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_runner = go.AddComponent<LeanTweenRunner>();
		}
		LTDescr d = new LTDescr { m_gameObject = gameObject, m_path = path ?? new Vector3[0], m_time = time, m_local = local };
		s_tweens.Add(d);
		return d;
	}

	internal static void Update(float deltaTime)
	{
		foreach (LTDescr d in s_tweens.ToArray())
			if (s_tweens.Contains(d) && d.Update(deltaTime))
				s_tweens.Remove(d);
	}
}

class LeanTweenRunner : MonoBehaviour
{
	void Update() { LeanTween.Update(Time.deltaTime); }
}

// A path drawn in the scene: its points are the objects in pts (the scene wires them), read at their
// world positions when vec3 is asked for.
public class LeanTweenPath : MonoBehaviour
{
	public Transform[] pts;

	public Vector3[] vec3
	{
		get
		{
			Vector3[] points = new Vector3[pts.Length];
			for (int i = 0; i < points.Length; i++)
				points[i] = pts[i].position;
			return points;
		}
	}
}
