// Small working replacements for DOTween (DG.Tweening) and iTween, written from their callers in src/:
// each tween takes a value from where it is when it starts to its end over the duration, frame by frame.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public enum Ease { Linear, OutBack, InBack }
	public enum RotateMode { Fast }
	public delegate void TweenCallback();

	public class Tween {
		const float back = 1.70158f;
		float duration, delay, elapsed;
		Ease ease;
		TweenCallback onComplete;
		Func<Action<float>> begin;
		Action<float> apply;

		// begin reads the start value once the delay is over and gives what applies a fraction of the way.
		public Tween(float duration, Func<Action<float>> begin) {
			this.duration = duration;
			this.begin = begin;
			Host.tweens.Add(Step);
		}
		public Tween SetDelay(float seconds) { delay = seconds; return this; }
		public Tween SetEase(Ease ease) { this.ease = ease; return this; }
		public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

		bool Step() {
			elapsed += Time.deltaTime;
			if (elapsed < delay) return false;
			apply ??= begin();
			float k = Math.Min(1, (elapsed - delay) / duration), j = k - 1;
			apply(k == 1 ? 1 : ease == Ease.InBack ? k * k * ((back + 1) * k - back)
				: ease == Ease.OutBack ? 1 + j * j * ((back + 1) * j + back) : k);
			if (k < 1) return false;
			onComplete?.Invoke();
			return true;
		}
	}

	public static class ShortcutExtensions {
		public static Tween DOScale(this Transform t, Vector3 to, float duration) =>
			new Tween(duration, () => { var from = t.localScale; return k => t.localScale = from + (to - from) * k; });
		public static Tween DORotate(this Transform t, Vector3 to, float duration, RotateMode mode) =>
			new Tween(duration, () => { var from = t.localRotation.eulerAngles; return k => t.localRotation.eulerAngles = from + (to - from) * k; });
		public static Tween DOColor(this Graphic g, Color to, float duration) =>
			new Tween(duration, () => { var from = g.color; return k => g.color = from + (to - from) * k; });
		public static Tween DOFade(this Graphic g, float to, float duration) =>
			new Tween(duration, () => { var from = g.color.a; return k => g.color.a = from + (to - from) * k; });
	}
}

public class iTween {
	public enum EaseType { easeInBack }
	public static Hashtable Hash(params object[] pairs) {
		var hash = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2) hash[pairs[i]] = pairs[i + 1];
		return hash;
	}
	public static void MoveTo(GameObject target, Hashtable args) {
		var to = (Vector3)args["position"];
		new DG.Tweening.Tween(args["time"] as float? ?? 1, () => { var from = target.transform.position; return k => target.transform.position = from + (to - from) * k; })
			.SetEase(args["easetype"] as EaseType? == EaseType.easeInBack ? DG.Tweening.Ease.InBack : DG.Tweening.Ease.Linear);
	}
}
