/*
 * Stand-in for the DOTween tweening plug-in (DG.Tweening), written for this game's headless build from
 * its callers: the DOTween and DOVirtual entry points, the enums and delegates. Tweens really run on
 * the player loop's clock: a hidden runner object (made on first use, and again after Engine.Reset()
 * destroyed it) advances every playing tween each frame by Time.deltaTime, or by the unscaled delta
 * for DOVirtual.DelayedCall with ignoreTimeScale.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);

	public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutBack }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360 }

	public static class DOTween
	{
		static readonly List<Tween> s_tweens = new List<Tween>();
		static DOTweenRunner s_runner;

		public static Sequence Sequence() { return Add(new Sequence()); }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, LerpVector3, (a, b) => a + b));
		}

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return To(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration);
		}

		public static bool IsTweening(object targetOrId)
		{
			foreach (Tween t in s_tweens)
				if (t.IsPlaying() && t.Matches(targetOrId))
					return true;
			return false;
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			int killed = 0;
			foreach (Tween t in s_tweens.ToArray())
				if (t.IsActive() && t.Matches(targetOrId))
				{
					t.Kill(complete);
					killed++;
				}
			return killed;
		}

		public static int KillAll(bool complete = false)
		{
			int killed = 0;
			foreach (Tween t in s_tweens.ToArray())
				if (t.IsActive())
				{
					t.Kill(complete);
					killed++;
				}
			return killed;
		}

		internal static T Add<T>(T tween) where T : Tween
		{
			if (s_runner == null)
			{
				// none yet, or Engine.Reset() destroyed it together with the objects the old tweens ran on
				s_tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				go.hideFlags = HideFlags.HideInHierarchy;
				Object.DontDestroyOnLoad(go);
				s_runner = go.AddComponent<DOTweenRunner>();
			}
			s_tweens.Add(tween);
			return tween;
		}

		// a tween put into a sequence is run by the sequence from then on
		internal static void Remove(Tween tween) { s_tweens.Remove(tween); }

		internal static void Update(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Tween t in s_tweens.ToArray())
				if (t.IsActive())
					t.Advance(t.m_isIndependentUpdate ? unscaledDeltaTime : deltaTime);
		}

		internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		internal static float Evaluate(Ease ease, float t)
		{
			float halfPi = Mathf.PI / 2f;
			switch (ease)
			{
				case Ease.InSine: return 1f - Mathf.Cos(t * halfPi);
				case Ease.OutSine: return Mathf.Sin(t * halfPi);
				case Ease.InOutSine: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
				case Ease.InCubic: return t * t * t;
				case Ease.OutBack:
					const float s = 1.70158f;
					float u = t - 1f;
					return 1f + (s + 1f) * u * u * u + s * u * u;
				default: return t;
			}
		}
	}

	public static class DOVirtual
	{
		// ignoreTimeScale: the delay runs on unscaled time
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Sequence s = DOTween.Sequence().AppendInterval(delay);
			s.m_isIndependentUpdate = ignoreTimeScale;
			return s.OnComplete(callback);
		}
	}

	class DOTweenRunner : MonoBehaviour
	{
		void Update() { DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime); }
	}
}
