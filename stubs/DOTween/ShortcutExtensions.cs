/*
 * Stand-in for DOTween's shortcut extension methods (DOMove, DOScale, DOFade...), written for this
 * game's headless build from its callers: each one is a tween on the object's property, with the object
 * as its target (so DOKill and DOTween.Kill(target) find it).
 */
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static T On<T>(T tween, object target) where T : Tween { tween.m_target = target; return tween; }

		// Transform
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
		{
			return On(DOTween.To(() => t.position, v => t.position = v, endValue, duration), t);
		}
		public static Tweener DOMoveY(this Transform t, float endValue, float duration)
		{
			return On(DOTween.To(() => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, endValue, duration), t);
		}
		public static Tweener DOMoveZ(this Transform t, float endValue, float duration)
		{
			return On(DOTween.To(() => t.position.z, z => { Vector3 p = t.position; p.z = z; t.position = p; }, endValue, duration), t);
		}
		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
		{
			return On(DOTween.To(() => t.localPosition, v => t.localPosition = v, endValue, duration), t);
		}
		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
		{
			return On(DOTween.To(() => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration), t);
		}
		public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration)
		{
			return On(DOTween.To(() => t.localPosition.z, z => { Vector3 p = t.localPosition; p.z = z; t.localPosition = p; }, endValue, duration), t);
		}
		// moves by the given amount, adding to whatever else moves the object meanwhile
		public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration)
		{
			Vector3 moved = Vector3.zero;
			return On(DOTween.To(() => moved, v => { t.localPosition = t.localPosition + (v - moved); moved = v; }, byValue, duration), t);
		}
		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return On(DOTween.To(() => t.localScale, v => t.localScale = v, endValue, duration), t);
		}
		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}
		// Fast: the shortest way to the end rotation; FastBeyond360: the Euler angles as given, whole turns included
		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// Only FastBeyond360 is handled apart in this stub, and every other mode, WorldAxisAdd
			// and LocalAxisAdd included, takes the shortest way to the end rotation as Fast does,
			// unlike DOTween, where those two modes add the given angles to the current rotation
			// instead.
			if (mode == RotateMode.FastBeyond360)
				return On(DOTween.To(() => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration), t);
			return t.DOLocalRotateQuaternion(Quaternion.Euler(endValue), duration);
		}
		public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion endValue, float duration)
		{
			var tween = new TweenerCore<Quaternion>(() => t.localRotation, q => t.localRotation = q, endValue, duration, Quaternion.Slerp, (a, b) => a * b);
			return On(DOTween.Add(tween), t);
		}

		// UI and rendering
		public static Tweener DOFade(this Graphic g, float endValue, float duration)
		{
			return On(DOTween.ToAlpha(() => g.color, c => g.color = c, endValue, duration), g);
		}
		public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
		{
			return On(DOTween.To(() => g.alpha, a => g.alpha = a, endValue, duration), g);
		}
		public static Tweener DOColor(this Material m, Color endValue, float duration)
		{
			var tween = new TweenerCore<Color>(() => m.color, c => m.color = c, endValue, duration, LerpColor, (a, b) => a + b);
			return On(DOTween.Add(tween), m);
		}
		public static Tweener DOFieldOfView(this Camera c, float endValue, float duration)
		{
			return On(DOTween.To(() => c.fieldOfView, f => c.fieldOfView = f, endValue, duration), c);
		}

		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

		static Color LerpColor(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}
}
