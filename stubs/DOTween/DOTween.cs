// Stand-in for the DOTween tweening library: tweens that move a value from a start to an end over a
// duration, advanced once a frame by the engine, with ease, loops, From, real-time update and OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Linear, OutQuad, OutBack }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { WorldAxisAdd }

	public class Tween
	{
		internal UnityEngine.Object target;
		internal Action<Vector3> setter;
		internal Vector3 start, end;
		internal float duration, elapsed, overshoot = 1.70158f;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool realTime, killed;
		internal TweenCallback onComplete;

		// Sets the value at the elapsed time; true once every loop has played.
		internal bool Step(float dt)
		{
			elapsed += dt;
			bool done = loops >= 0 && elapsed >= duration * loops;
			float t = done ? loops : (duration > 0 ? elapsed / duration : 1);
			int loop = done ? loops - 1 : (int)t;
			float p = done ? 1 : t - loop;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
			setter(start + (end - start) * Eased(p));
			return done;
		}

		float Eased(float p)
		{
			switch (ease)
			{
				case Ease.Linear: return p;
				case Ease.OutBack: p -= 1; return p * p * ((overshoot + 1) * p + overshoot) + 1;
				default: return 1 - (1 - p) * (1 - p);
			}
		}

		internal void Finish()
		{
			killed = true;
			if (onComplete != null) EngineHost.SafeCall(() => onComplete());
		}
	}

	public class Tweener : Tween { }

	public static class DOTween
	{
		static readonly List<Tween> running = new List<Tween>();

		static DOTween() { EngineHost.OnFrame += Update; }

		// A tween of any value: it is set as a Vector3 (a float in x).
		internal static Tweener Add(UnityEngine.Object target, Vector3 start, Action<Vector3> setter, Vector3 end, float duration)
		{
			var t = new Tweener { target = target, setter = setter, start = start, end = end, duration = duration };
			running.Add(t);
			return t;
		}

		public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
		{
			return Add(setter.Target as UnityEngine.Object, new Vector3(startValue, 0, 0), v => setter(v.x), new Vector3(endValue, 0, 0), duration);
		}

		static void Update()
		{
			foreach (Tween t in running.ToArray())
			{
				bool gone = t.killed || (!ReferenceEquals(t.target, null) && t.target == null);
				if (!gone)
				{
					int done = -1; // stays -1 when the setter threw: the tween is then dropped
					EngineHost.SafeCall(() => done = t.Step(t.realTime ? Time.unscaledDeltaTime : Time.deltaTime) ? 1 : 0);
					if (done == 1) t.Finish(); else if (done < 0) t.killed = true;
				}
				if (gone || t.killed) running.Remove(t);
			}
		}
	}

	public static class TweenExtensions
	{
		// A null tween is ignored. With complete, the tween jumps to its end and calls OnComplete.
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || t.killed) return;
			if (!complete) { t.killed = true; return; }
			if (t.loops < 0) t.loops = 1;
			t.Step(float.MaxValue);
			t.Finish();
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
		{
			t.ease = ease;
			t.overshoot = amplitude;
			return t;
		}
		// loops -1 plays forever.
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		// True: the tween runs on real time, so it plays while Time.timeScale is 0.
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.realTime = isIndependentUpdate; return t; }
		// The tween goes from the given end value to the value the target had; the target jumps there now.
		public static T From<T>(this T t) where T : Tween
		{
			Vector3 s = t.start;
			t.start = t.end;
			t.end = s;
			t.setter(t.start);
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration)
		{
			return DOTween.Add(tr, tr.position, v => tr.position = v, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform tr, float endValue, float duration)
		{
			return DOTween.Add(tr, new Vector3(tr.position.y, 0, 0),
				v => tr.position = new Vector3(tr.position.x, v.x, tr.position.z), new Vector3(endValue, 0, 0), duration);
		}

		public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration)
		{
			return DOTween.Add(tr, tr.localScale, v => tr.localScale = v, endValue, duration);
		}

		// WorldAxisAdd: turns by the given angles on top of the rotation the transform had.
		public static Tweener DOLocalRotate(this Transform tr, Vector3 endValue, float duration, RotateMode mode)
		{
			Vector3 from = tr.localRotation.eulerAngles;
			return DOTween.Add(tr, from, v => tr.localRotation = Quaternion.Euler(v.x, v.y, v.z), from + endValue, duration);
		}

		public static Tweener DOFade(this tk2dBaseSprite sprite, float endValue, float duration)
		{
			return DOTween.Add(sprite, new Vector3(sprite.color.a, 0, 0),
				v => sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, v.x), new Vector3(endValue, 0, 0), duration);
		}
	}
}
