/*
 * Stand-in for DOTween's tweens (DG.Tweening: Tween, Tweener, Sequence and their settings), written for
 * this game's headless build from its callers. A tween waits out its delay, reads its start value when it
 * starts, then sets getter/setter values along its ease (loops: restart or yoyo) and lands exactly on its
 * end value; OnStart, OnUpdate, OnComplete and OnKill are called, and a finished tween is killed.
 * A sequence runs the tweens and callbacks put into it on its own timeline (the tweens in time order, so a
 * later tween starts from where an earlier one ended); a tween in a sequence is run by the sequence only.
 * A tween whose target object has been destroyed is dropped silently.
 */
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object m_target, m_id;
		internal float m_delay, m_time;			// m_time: time run so far, delay included
		internal int m_loops = 1;				// -1: for ever
		internal LoopType m_loopType;
		internal Ease m_ease = Ease.OutQuad;
		internal bool m_relative, m_isIndependentUpdate;
		internal bool m_active = true, m_playing = true, m_started, m_completed;
		internal Sequence m_sequence;			// the sequence that runs it, if any
		internal TweenCallback m_onStart, m_onUpdate, m_onComplete, m_onKill;

		internal abstract float LoopDuration { get; }
		internal abstract void Startup();
		internal abstract void Render(float loopTime, int loop);

		public float Duration(bool includeLoops = true)
		{
			if (!includeLoops) return LoopDuration;
			return m_loops < 0 ? float.PositiveInfinity : LoopDuration * m_loops;
		}

		public bool IsActive() { return m_active; }
		public bool IsPlaying() { return m_active && m_playing; }

		public void Kill(bool complete = false)
		{
			if (!m_active) return;
			if (complete && m_loops >= 0) Goto(m_delay + Duration(true));
			if (!m_active) return;	// completing killed it already
			m_active = false;
			DOTween.Remove(this);
			Sequence sequence = this as Sequence;
			if (sequence != null) sequence.KillChildren();
			if (m_onKill != null) m_onKill();
		}

		internal bool Matches(object targetOrId)
		{
			return targetOrId != null && ((m_target != null && targetOrId.Equals(m_target)) || (m_id != null && targetOrId.Equals(m_id)));
		}

		internal void Advance(float deltaTime)
		{
			if (!m_playing) return;
			UnityEngine.Object target = m_target as UnityEngine.Object;
			if ((object)target != null && target == null)
			{
				m_active = false;
				DOTween.Remove(this);
				return;
			}
			Goto(m_time + deltaTime);
		}

		// puts the tween at a time counted from its creation (delay included)
		internal void Goto(float time)
		{
			m_time = time;
			if (time < m_delay) return;
			if (!m_started)
			{
				m_started = true;
				Startup();
				if (m_onStart != null) m_onStart();
				if (!m_active) return;
			}
			float position = time - m_delay, full = Duration(true), d = LoopDuration;
			bool done = position >= full;
			int loop;
			float local;
			if (done) { loop = m_loops - 1; local = d; }
			else if (d <= 0f) { loop = 0; local = 0f; }
			else
			{
				loop = (int)(position / d);
				local = position - loop * d;
			}
			if (m_loopType == LoopType.Yoyo && loop % 2 == 1) local = d - local;
			Render(local, loop);
			if (!m_active) return;
			if (m_onUpdate != null) m_onUpdate();
			if (done && !m_completed)
			{
				m_completed = true;
				if (m_onComplete != null) m_onComplete();
				if (m_sequence == null) Kill();
			}
		}
	}

	public abstract class Tweener : Tween
	{
		internal abstract void SetFrom(bool relative);
	}

	class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> m_getter;
		readonly DOSetter<T> m_setter;
		readonly T m_endValue;
		readonly float m_duration;
		readonly Func<T, T, float, T> m_lerp;
		readonly Func<T, T, T> m_add;
		T m_start, m_end;
		bool m_from;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			m_getter = getter;
			m_setter = setter;
			m_endValue = endValue;
			m_duration = duration;
			m_lerp = lerp;
			m_add = add;
		}

		internal override float LoopDuration { get { return m_duration; } }

		internal override void Startup()
		{
			if (m_from) return;
			m_start = m_getter();
			m_end = m_relative ? m_add(m_start, m_endValue) : m_endValue;
		}

		// the given value becomes the start, set at once; the current value is the end
		internal override void SetFrom(bool relative)
		{
			T current = m_getter();
			m_end = current;
			m_start = relative ? m_add(current, m_endValue) : m_endValue;
			m_from = true;
			m_setter(m_start);
		}

		internal override void Render(float loopTime, int loop)
		{
			float t = m_duration <= 0f ? 1f : loopTime / m_duration;
			if (t >= 1f) m_setter(m_end);
			else if (t <= 0f) m_setter(m_start);
			else m_setter(m_lerp(m_start, m_end, DOTween.Evaluate(m_ease, t)));
		}
	}

	public sealed class Sequence : Tween
	{
		class Item
		{
			public float start;
			public Tween tween;
			public TweenCallback callback;
			public bool fired;
		}

		readonly List<Item> m_items = new List<Item>();
		float m_duration, m_lastStart;
		int m_renderedLoop;

		internal Sequence() { }

		internal override float LoopDuration { get { return m_duration; } }

		internal override void Startup() { }

		internal override void Render(float loopTime, int loop)
		{
			if (loop != m_renderedLoop)
			{
				m_renderedLoop = loop;
				foreach (Item item in m_items)
				{
					item.fired = false;
					if (item.tween != null) item.tween.m_completed = false;
				}
			}
			foreach (Item item in m_items.ToArray())
			{
				if (!m_active) return;	// a callback killed the sequence
				float t = loopTime - item.start;
				if (t < 0f) break;
				if (item.callback != null)
				{
					if (!item.fired)
					{
						item.fired = true;
						item.callback();
					}
				}
				else if (!item.tween.m_completed && item.tween.m_active)
					item.tween.Goto(t);
			}
		}

		void Add(float start, Tween tween, TweenCallback callback)
		{
			int i = 0;
			while (i < m_items.Count && m_items[i].start <= start) i++;
			m_items.Insert(i, new Item { start = start, tween = tween, callback = callback });
			float end = start;
			if (tween != null)
			{
				DOTween.Remove(tween);
				tween.m_sequence = this;
				end += tween.m_delay + tween.Duration(true);
				m_lastStart = start;
			}
			m_duration = Math.Max(m_duration, end);
		}

		public Sequence Append(Tween t) { if (t != null) Add(m_duration, t, null); return this; }
		public Sequence Join(Tween t) { if (t != null) Add(m_lastStart, t, null); return this; }
		public Sequence Insert(float atPosition, Tween t) { if (t != null) Add(atPosition, t, null); return this; }
		public Sequence InsertCallback(float atPosition, TweenCallback callback) { Add(atPosition, null, callback); return this; }
		public Sequence AppendCallback(TweenCallback callback) { Add(m_duration, null, callback); return this; }
		public Sequence AppendInterval(float interval) { m_duration += interval; return this; }

		internal void KillChildren()
		{
			foreach (Item item in m_items)
				if (item.tween != null) item.tween.m_active = false;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.m_loops = loops; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.m_loops = loops; t.m_loopType = loopType; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_delay = delay; return t; }
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.m_relative = isRelative; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.m_id = id; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { t.m_target = target; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.m_onStart = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.m_onUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_onComplete = action; return t; }
		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.m_onKill = action; return t; }
		public static T Play<T>(this T t) where T : Tween { t.m_playing = true; return t; }
		public static T From<T>(this T t) where T : Tweener { t.SetFrom(false); return t; }
		public static T From<T>(this T t, bool isRelative) where T : Tweener { t.SetFrom(isRelative); return t; }
	}
}
