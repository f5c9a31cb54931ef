using UnityEngine;

namespace Util {
	/// <summary>
	/// Interpolation from "from" to "to" by t (0..1) along the usual easing curves. Nothing is
	/// clamped, so t outside 0..1 extrapolates.
	/// </summary>
	public static class Lerp {
		private const float BACK = 1.70158f;

		public static float Linear(float t, float from, float to) {
			return from + (to - from) * t;
		}

		public static Vector3 Linear(float t, Vector3 from, Vector3 to) {
			return from + (to - from) * t;
		}

		public static float EaseOutBack(float t, float from, float to) {
			return Linear(OutBack(t), from, to);
		}

		public static Vector3 EaseOutBack(float t, Vector3 from, Vector3 to) {
			return Linear(OutBack(t), from, to);
		}

		public static float EaseInBack(float t, float from, float to) {
			return Linear((BACK + 1f) * t * t * t - BACK * t * t, from, to);
		}

		public static float EaseOutElastic(float t, float from, float to) {
			float curve = 1f;
			if(t <= 0f) {
				curve = 0f;
			} else if(t < 1f) {
				curve = Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
			}
			return Linear(curve, from, to);
		}

		public static Vector3 EaseOutQnt(float t, Vector3 from, Vector3 to) {
			return Linear(1f - Mathf.Pow(1f - t, 5f), from, to);
		}

		// overshoots past 1 near the end, then settles on 1
		private static float OutBack(float t) {
			float u = t - 1f;
			return 1f + (BACK + 1f) * u * u * u + BACK * u * u;
		}
	}
}
