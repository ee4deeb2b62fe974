using System;

namespace SimpleTween {
	public delegate void Setter<T>(T value);
	public delegate void Callback();

	public enum Easing { EaseLinear, EaseIn, EaseOut, EaseKick }

	/// <summary>
	/// Counts game time, or unscaled time when made while time is stopped (a menu on the pause
	/// screen): the delay first, then the duration. Each tick hands the eased blend to
	/// SetValue; the last tick gives exactly 1 (0 for a kick), then OnCompleted fires once.
	/// </summary>
	public abstract class Tween {
		float duration, delay, time;
		Easing easing = Easing.EaseLinear;
		Callback completed;
		internal bool removed, unscaled;

		protected Tween () {}
		protected Tween (float duration) {
			this.duration = duration;
		}

		protected abstract void SetValue (float blend);

		public Tween Ease (Easing easing) { this.easing = easing; return this; }
		public Tween Delay (float delay) { this.delay = delay; return this; }
		public Tween OnCompleted (Callback callback) { completed = callback; return this; }

		/// <summary>Advances by dt seconds; true once the tween has ended (the runner then calls
		/// Complete).</summary>
		internal bool Tick (float dt) {
			time += dt;
			if (time < delay) return false;
			float t = duration > 0 ? Math.Min((time - delay) / duration, 1f) : 1f;
			switch (easing) {
				case Easing.EaseIn: SetValue(t * t); break;
				case Easing.EaseOut: SetValue(t * (2 - t)); break;
				case Easing.EaseKick: SetValue(t < 1 ? MathF.Sin(MathF.PI * t) : 0f); break;
				default: SetValue(t); break;
			}
			return t >= 1;
		}

		internal void Complete () {
			if (completed != null) completed();
		}
	}
}
