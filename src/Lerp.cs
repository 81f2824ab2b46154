using UnityEngine;

public static class Lerp {
	/// <summary>
	/// Unclamped, so an easing that overshoots 1 carries the value past the end.
	/// </summary>
	public static Vector3 transition(Vector3 from, Vector3 to, float f) {
		return from + (to - from) * f;
	}
}
