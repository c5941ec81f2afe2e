/*
 * Evaluates a Catmull-Rom curve through the points at t, after optional cubic easing of t.
 */
using UnityEngine;

public enum EasingType { Linear, Cubic }

public static class Spline
{
	// Catmull-Rom through the points, t eased; the ends are repeated.
	public static Vector3 Interp(Vector3[] points, float t, EasingType easing, bool easeIn = true, bool easeOut = true)
	{
		if (t > 1) t = 1;
		if (easing == EasingType.Cubic)
		{
			if (easeIn && easeOut) t = t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
			else if (easeIn) t = t * t * t;
			else if (easeOut) t = 1 - (1 - t) * (1 - t) * (1 - t);
		}
		int n = points.Length - 1;
		// Picks segment i and local u, and t of 1 lands on the last segment with u = 1. With 4
		// points and t = 0.5: n = 3, i = 1, u = 0.5.
		int i = t >= 1 ? n - 1 : (int)(t * n);
		float u = t * n - i;
		Vector3 a = points[i > 0 ? i - 1 : 0], b = points[i], c = points[i + 1], d = points[i + 2 <= n ? i + 2 : n];
		return 0.5f * (2 * b + (c - a) * u + (2 * a - 5 * b + 4 * c - d) * (u * u) + (3 * b - a - 3 * c + d) * (u * u * u));
	}
}
