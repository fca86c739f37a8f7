// Replacement for DOTween (DG.Tweening): the shortcut tweens that src/ calls, each moving its value
// over its duration in scaled time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static void DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			float start = target.localPosition.x;
			TweenRunner.Add(duration, t => target.localPosition = new Vector3(start + (endValue - start) * t, target.localPosition.y, target.localPosition.z));
		}

		public static void DOColor(this Image target, Color endValue, float duration)
		{
			var start = target.color;
			TweenRunner.Add(duration, t => target.color = Lerp(start, endValue, t));
		}

		public static void DOColor(this Text target, Color endValue, float duration)
		{
			var start = target.color;
			TweenRunner.Add(duration, t => target.color = Lerp(start, endValue, t));
		}

		public static void DOScale(this Transform target, Vector3 endValue, float duration)
		{
			var start = target.localScale;
			TweenRunner.Add(duration, t => target.localScale = start + (endValue - start) * t);
		}

		public static void DOScale(this Transform target, float endValue, float duration)
		{
			target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		/// <summary>
		/// Swings the scale out by punch and back, vibrato + 1 half swings that die away, and ends
		/// on the start value.
		/// </summary>
		public static void DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			var start = target.localScale;
			TweenRunner.Add(duration, t => target.localScale = start + punch * (Mathf.Sin(t * (vibrato + 1) * (float)System.Math.PI) * (1 - t)));
		}

		static Color Lerp(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}

	/// <summary>
	/// Advances every tween each frame, from an object kept across scene loads.
	/// </summary>
	class TweenRunner : MonoBehaviour
	{
		static TweenRunner instance;
		readonly List<(double start, float duration, System.Action<float> apply)> tweens = new List<(double, float, System.Action<float>)>();

		public static void Add(float duration, System.Action<float> apply)
		{
			if (instance == null || !Engine.objects.Contains(instance.gameObject))
			{
				var holder = new GameObject("[DOTween]");
				DontDestroyOnLoad(holder);
				instance = holder.AddComponent<TweenRunner>();
			}
			instance.tweens.Add((Engine.time, duration, apply));
		}

		void Update()
		{
			foreach (var tween in tweens.ToList())
			{
				double elapsed = Engine.time - tween.start + 1e-4;
				tween.apply(elapsed >= tween.duration ? 1 : (float)(elapsed / tween.duration));
				if (elapsed >= tween.duration)
					tweens.Remove(tween);
			}
		}
	}
}
