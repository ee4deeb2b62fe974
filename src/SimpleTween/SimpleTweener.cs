using System;
using UnityEngine;

namespace SimpleTween {
	/// <summary>
	/// Builds tweens from the getter's current value to the target; the hidden TweenRunner made on
	/// first use ticks them every frame on game time; one made while time is stopped runs on unscaled
	/// time, so the menus shown on pause animate while game tweens stand still.
	/// </summary>
	public static class SimpleTweener {
		static TweenRunner runner;

		public static Tween AddTween<T> (Func<T> getter, Setter<T> setter, T target, float duration) {
			Tween tween;
			object set = setter, start = getter(), end = target;
			if (set is Setter<float> f) tween = new TweenFloat(f, (float)start, (float)end, duration);
			else if (set is Setter<int> i) tween = new TweenInt(i, (int)start, (int)end, duration);
			else if (set is Setter<Vector2> v2) tween = new TweenVector2(v2, (Vector2)start, (Vector2)end, duration);
			else if (set is Setter<Vector3> v3) tween = new TweenVector3(v3, (Vector3)start, (Vector3)end, duration);
			else if (set is Setter<Color> c) tween = new TweenColor(c, (Color)start, (Color)end, duration);
			else throw new NotSupportedException("No tween for " + typeof(T).Name);
			if (!runner) {
				GameObject go = new GameObject("SimpleTweener");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			tween.unscaled = Time.timeScale == 0;
			runner.tweens.Add(tween);
			return tween;
		}

		public static void RemoveTween (Tween tween) {
			if (tween == null) return;
			tween.removed = true;
			if (runner) runner.tweens.Remove(tween);
		}
	}
}
