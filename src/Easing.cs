/*
 * Maps progress t in 0..1 to an eased value that starts at 0 and ends at 1. Back and elastic pass
 * above 1 on the way, so the results can leave that range.
 */
using UnityEngine;

/// <summary>
/// Ease-out curves from 0 to 1.
/// </summary>
public static class Easing {
	public static float easeOutSine(float t) {
		return Mathf.Sin(t * Mathf.PI / 2f);
	}

	public static float easeOutBack(float t) {
		const float c1 = 1.70158f;
		const float c3 = c1 + 1f;
		return 1f + c3 * Mathf.Pow(t - 1f, 3f) + c1 * Mathf.Pow(t - 1f, 2f);
	}

	public static float easeOutElastic(float t) {
		if (t <= 0f) return 0f;
		if (t >= 1f) return 1f;
		return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
	}

	public static float easeOutBounce(float t) {
		const float n1 = 7.5625f;
		const float d1 = 2.75f;
		if (t < 1f / d1) return n1 * t * t;
		if (t < 2f / d1) return n1 * (t -= 1.5f / d1) * t + 0.75f;
		if (t < 2.5f / d1) return n1 * (t -= 2.25f / d1) * t + 0.9375f;
		// At t=1, t becomes 1-2.625/2.75≈0.04545, and 7.5625 times its square is 0.015625, which
		// plus 0.984375 gives exactly 1.
		return n1 * (t -= 2.625f / d1) * t + 0.984375f;
	}
}
