// Stand-in for the DOTween tweening library: tweens of alpha, scale and local position, sequences,
// eases, delays, loops and completion callbacks, advanced every frame by Time.deltaTime from a
// persistent component of its own.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public delegate void TweenCallback();

	/// <summary>
	/// Only five of the library's eases are here; any other easing the library offers cannot be
	/// named in this stub.
	/// </summary>
	public enum Ease { Linear, InCubic, OutCubic, InOutQuad, OutBounce }

	/// <summary>
	/// The library also has LoopType.Incremental; this stub has only Restart and Yoyo.
	/// </summary>
	public enum LoopType { Restart, Yoyo }

	public abstract class Tween {
		internal UnityEngine.Object target;
		internal float delay, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Func<float, float> ease = p => p;
		internal TweenCallback onComplete;
		internal bool begun, killed, done;

		// Time of one loop, without the delay.
		internal abstract float Span { get; }
		internal abstract bool Alive { get; }
		// Takes the start values; called when the tween starts, after its delay.
		internal virtual void Begin() { }
		// Sets the state at time t (already eased) of one loop.
		internal abstract void Render(float t);

		internal float Length { get { return delay + Span * Math.Max(loops, 1); } }

		// Sets the state at time pos past the delay, counting every loop.
		internal void At(float pos) {
			float s = Span, t = s;
			if (s > 0) {
				int n = (int)(pos / s);
				if (loops > 0 && n >= loops) n = loops - 1;
				else t = Math.Min(Math.Max(pos - n * s, 0), s);
				if (loopType == LoopType.Yoyo && n % 2 == 1) t = s - t;
				t = ease(t / s) * s;
			}
			Render(t);
		}

		// Sets the state at time local from the tween's start, its delay included.
		internal void Enter(float local) {
			float p = local - delay;
			if (p < 0) {
				if (!begun) return;
				p = 0;
			}
			if (!begun) {
				begun = true;
				Begin();
			}
			At(p);
		}

		internal void Step(float dt) {
			if (!Alive) {
				killed = true;
				return;
			}
			elapsed += dt;
			Enter(elapsed);
			if (loops > 0 && elapsed >= Length) {
				killed = true;
				if (onComplete != null) onComplete();
			}
		}
	}

	public sealed class Tweener : Tween {
		readonly Func<Vector3> get;
		readonly Action<Vector3> set;
		readonly Vector3 to;
		readonly float duration;
		Vector3 from;

		internal Tweener(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration) {
			this.target = target;
			this.get = get;
			this.set = set;
			this.to = to;
			this.duration = duration;
			ease = p => 1 - (1 - p) * (1 - p); // the library's default ease, OutQuad
		}

		internal override float Span { get { return duration; } }
		internal override bool Alive { get { return target != null; } }
		internal override void Begin() { from = get(); }

		internal override void Render(float t) {
			float p = duration > 0 ? t / duration : 1;
			set(from + (to - from) * p);
		}
	}

	public sealed class Sequence : Tween {
		readonly List<Tween> items = new List<Tween>();

		internal override float Span {
			get {
				float s = 0;
				foreach (Tween t in items) s += t.Length;
				return s;
			}
		}

		internal override bool Alive { get { return items.TrueForAll(t => t.Alive); } }

		public Sequence Append(Tween t) {
			DOTween.active.Remove(t);
			items.Add(t);
			return this;
		}

		internal override void Render(float t) {
			float[] starts = new float[items.Count];
			float o = 0;
			for (int i = 0; i < items.Count; i++) {
				starts[i] = o;
				o += items[i].Length;
			}
			// Children not reached yet go back to their start, the earliest last.
			for (int i = items.Count - 1; i >= 0; i--)
				if (starts[i] > t && items[i].begun) items[i].At(0);
			// Children passed are at their end; the running one is set last.
			for (int i = 0; i < items.Count; i++) {
				Tween c = items[i];
				float local = t - starts[i];
				if (local < 0) break;
				if (local < c.Length) {
					c.Enter(local);
					continue;
				}
				c.Enter(c.Length);
				if (!c.done) {
					c.done = true;
					if (c.onComplete != null) c.onComplete();
				}
			}
		}
	}

	/// <summary>
	/// Only Sequence() is public in this stub; the library's DOTween class also offers To, Kill,
	/// KillAll and Init, among others.
	/// </summary>
	public static class DOTween {
		internal static readonly List<Tween> active = new List<Tween>();
		static Runner runner;

		public static Sequence Sequence() { return Add(new Sequence()); }

		internal static T Add<T>(T t) where T : Tween {
			if (runner == null) {
				// New or restarted engine: tweens of the old one are gone with their runner.
				active.Clear();
				GameObject go = new GameObject("[DOTween]");
				runner = go.AddComponent<Runner>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			active.Add(t);
			return t;
		}

		internal static void Update(float dt) {
			foreach (Tween t in active.ToArray())
				if (!t.killed) t.Step(dt);
			active.RemoveAll(t => t.killed);
		}

		internal static int Kill(UnityEngine.Object target) {
			int n = 0;
			foreach (Tween t in active)
				if (!t.killed && (object)t.target == target) {
					t.killed = true;
					n++;
				}
			active.RemoveAll(t => t.killed);
			return n;
		}
	}

	sealed class Runner : MonoBehaviour {
		void Update() { DOTween.Update(Time.deltaTime); }
	}

	/// <summary>
	/// Only these shortcuts exist in this stub: DOFade on Image and SpriteRenderer, DOScale with a
	/// Vector3, DOLocalMove and DOKill. The library has many more, such as DOScale taking a single
	/// float.
	/// </summary>
	public static class ShortcutExtensions {
		public static Tweener DOFade(this Image target, float endValue, float duration) {
			return Fade(target, () => target.color, c => target.color = c, endValue, duration);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) {
			return Fade(target, () => target.color, c => target.color = c, endValue, duration);
		}

		static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float endValue, float duration) {
			return DOTween.Add(new Tweener(target, () => new Vector3(get().a, 0, 0), v => {
				Color c = get();
				c.a = v.x;
				set(c);
			}, new Vector3(endValue, 0, 0), duration));
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
			return DOTween.Add(new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration));
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) {
			return DOTween.Add(new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration));
		}

		// Kills, without completing them, the running tweens made on this component.
		public static int DOKill(this Component target) { return DOTween.Kill(target); }
	}

	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tween {
			t.ease = Curve(ease);
			return t;
		}

		public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween {
			if (curve != null) t.ease = curve.Evaluate;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween {
			t.delay = delay;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween {
			return t.SetLoops(loops, LoopType.Restart);
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween {
			t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
			t.loopType = loopType;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
			t.onComplete = action;
			return t;
		}

		static Func<float, float> Curve(Ease ease) {
			switch (ease) {
				case Ease.InCubic: return p => p * p * p;
				case Ease.OutCubic: return p => (p - 1) * (p - 1) * (p - 1) + 1;
				case Ease.InOutQuad: return p => p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
				case Ease.OutBounce: return Bounce;
				default: return p => p;
			}
		}

		static float Bounce(float p) {
			const float k = 7.5625f, w = 2.75f;
			if (p < 1 / w) return k * p * p;
			if (p < 2 / w) { p -= 1.5f / w; return k * p * p + 0.75f; }
			if (p < 2.5f / w) { p -= 2.25f / w; return k * p * p + 0.9375f; }
			p -= 2.625f / w;
			return k * p * p + 0.984375f;
		}
	}
}
