/*
 * Linear tweens for float, int, Vector2, Vector3 and Color, each passing the blended value to a
 * setter delegate whenever the base Tween calls SetValue with a blend factor. Each constructor
 * that takes values calls the setter with the start value at once, so the target is at its
 * starting state before the first update.
 */
namespace SimpleTween {
	public class TweenFloat : Tween {
		protected Setter<float> setter;
		protected float startVal, endVal;
		public TweenFloat () {}
		public TweenFloat (
			Setter<float> set,
			float start, float end,
			float duration
		) : base(duration) {
			setter = set;
			startVal = start;
			endVal = end;
			setter(start);
		}
		/// <summary>
		/// A blend of 0 gives the start and 1 gives the end; with start 2, end 10 and blend 0.25
		/// the result is 2*0.75 + 10*0.25 = 4.
		/// </summary>
		protected override void SetValue (float blend) {
			setter(startVal * (1 - blend) + endVal * blend);
		}
	}

	public class TweenInt : Tween {
		protected Setter<int> setter;
		/// <summary>
		/// The ends are kept as float so the interpolation runs in floating point and only the
		/// final result is truncated.
		/// </summary>
		protected float startVal, endVal;
		public TweenInt () {}
		public TweenInt (
			Setter<int> set,
			int start, int end,
			float duration
		) : base(duration) {
			setter = set;
			startVal = start;
			endVal = end;
			setter(start);
		}
		protected override void SetValue (float blend) {
			// The cast truncates toward zero, so start 0, end 3 and blend 0.5 give 1.5, which
			// becomes 1.
			setter((int)(startVal * (1 - blend) + endVal * blend));
		}
	}

		public class TweenVector2 : Tween {
		protected Setter<UnityEngine.Vector2> setter;
		protected UnityEngine.Vector2 startVal, endVal;
		public TweenVector2 () {}
		public TweenVector2 (
			Setter<UnityEngine.Vector2> set,
			UnityEngine.Vector2 start, UnityEngine.Vector2 end,
			float duration
			) : base(duration) {
			setter = set;
			startVal = start;
			endVal = end;
			setter(start);
		}
		protected override void SetValue (float blend) {
			setter(startVal * (1 - blend) + endVal * blend);
		}
	}
	public class TweenVector3 : Tween {
		protected Setter<UnityEngine.Vector3> setter;
		protected UnityEngine.Vector3 startVal, endVal;
		public TweenVector3 () {}
		public TweenVector3 (
			Setter<UnityEngine.Vector3> set,
			UnityEngine.Vector3 start, UnityEngine.Vector3 end,
			float duration
		) : base(duration) {
			setter = set;
			startVal = start;
			endVal = end;
			setter(start);
		}
		protected override void SetValue (float blend) {
			setter(startVal * (1 - blend) + endVal * blend);
		}
	}

	public class TweenColor : Tween {
		protected Setter<UnityEngine.Color> setter;
		protected UnityEngine.Color startVal, endVal;
		public TweenColor () {}
		public TweenColor (
			Setter<UnityEngine.Color> set,
			UnityEngine.Color start, UnityEngine.Color end,
			float duration
		) : base(duration) {
			setter = set;
			startVal = start;
			endVal = end;
			setter(start);
		}
		protected override void SetValue (float blend) {
			// Color channels, alpha included, are blended one component at a time.
			setter(startVal * (1 - blend) + endVal * blend);
		}
	}
}
