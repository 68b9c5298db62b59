using UnityEngine;

/// <summary>
/// Interpolates between two values over a duration along an easing curve.
/// </summary>
public static class Easing {

	public enum Type {
		EASE_IN_QUADRATIC
	}

	public static float Apply(float from, float to, float t, float duration, Type type) {

		var k = Mathf.Clamp(t / duration, 0.0f, 1.0f);
		// Ease in: slow at first, fastest at the end.
		if (type == Type.EASE_IN_QUADRATIC) {
			k = k * k;
		}
		return from + (to - from) * k;
	}
}
