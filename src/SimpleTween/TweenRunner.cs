using System.Collections.Generic;
using UnityEngine;

namespace SimpleTween {
	/// <summary>The hidden object SimpleTweener makes to tick its tweens each frame.</summary>
	public class TweenRunner : MonoBehaviour {
		internal readonly List<Tween> tweens = new List<Tween>();

		void Update () {
			// A copy, since callbacks may add or remove tweens while ticking.
			foreach (Tween tween in tweens.ToArray()) {
				if (!tween.removed && tween.Tick(tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime)) {
					tween.removed = true;
					tweens.Remove(tween);
					tween.Complete();
				}
			}
		}
	}
}
