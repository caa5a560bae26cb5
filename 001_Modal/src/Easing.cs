/*
 * Maps a time t to an eased weight and uses it to blend floats, vectors, rotations and colors.
 * Each Apply overload adds to from the difference scaled by the weight from Interpolation.
 * Interpolation decodes the Type value: its low four bits choose a base ease-in curve, the 16 bit
 * mirrors that curve into an ease-out, and the 32 bit splits it into two mirrored halves for
 * in-out.
 */
using System;
using UnityEngine;

/// <summary>
/// イージングパラメータ
/// </summary>
public class Easing
{
	/// <summary>
	/// Adding 16 to a base curve gives its Out variant and adding 32 gives its InOut variant; both
	/// bits lie above BaseTypeMask, so OutCubic (4 + 16 = 20) splits back into base 20 &amp; 15 = 4
	/// plus the Out bit.
	/// </summary>
	const int OutFlag = 16;
	const int InOutFlag = 32;
	const int BaseTypeMask = 0x0F;

	/// <summary>
	/// イージングタイプ
	/// </summary>
	[Flags]
	public enum Type : int
	{
		/// <summary>
		/// The base curves use the values 0 to 12, which must fit in the four mask bits.
		/// </summary>
		Linear = 0,
		Swing,
		Spring,
		
		InQuad,
		InCubic,
		InQuart,
		InQuint,
		InSine,
		InExpo,
		InCirc,
		InBack,
		InBounce,
		InElastic,
		
		OutQuad = InQuad + OutFlag,
		InOutQuad = InQuad + InOutFlag,

		OutCubic = InCubic + OutFlag,
		InOutCubic = InCubic + InOutFlag,

		OutQuart = InQuart + OutFlag,
		InOutQuart = InQuart + InOutFlag,

		OutQuint = InQuint + OutFlag,
		InOutQuint = InQuint + InOutFlag,

		OutSine = InSine + OutFlag,
		InOutSine = InSine + InOutFlag,

		OutExpo = InExpo + OutFlag,
		InOutExpo = InExpo + InOutFlag,

		OutCirc = InCirc + OutFlag,
		InOutCirc = InCirc + InOutFlag,

		OutBack = InBack + OutFlag,
		InOutBack = InBack + InOutFlag,

		OutBounce = InBounce + OutFlag,
		InOutBounce = InBounce + InOutFlag,

		OutElastic = InElastic +OutFlag,
		InOutElastic = InElastic + InOutFlag,
	};

	public static float Apply(float from, float to, float t, Type easing)
	{
		// Outside the open range 0 to 1 the endpoints are returned exactly, so curves that
		// overshoot (Back, Elastic, Spring) never leave a value past either end.
		if (t <= 0)
		{
			return from;
		}

		if (t >= 1)
		{
			return to;
		}

		var difference = to - from;
		var weight = Interpolation(t, easing);

		return from + difference * weight;
	}

	public static Vector2 Apply(Vector2 from, Vector2 to, float t, Type easing)
	{
		if (t <= 0)
		{
			return from;
		}

		if (t >= 1)
		{
			return to;
		}

		var difference = to - from;
		var weight = Interpolation(t, easing);

		return from + difference * weight;
	}

	public static Vector3 Apply(Vector3 from, Vector3 to, float t, Type easing)
	{
		if (t <= 0)
		{
			return from;
		}

		if (t >= 1)
		{
			return to;
		}

		var difference = to - from;
		var weight = Interpolation(t, easing);

		return from + difference * weight;
	}

	/// <summary>
	/// Blends the two Euler angle sets component by component; because eulerAngles lie in 0 to 360,
	/// going from 350 to 10 degrees passes through 180 rather than 0.
	/// </summary>
	public static Quaternion Apply(Quaternion from, Quaternion to, float t, Type easing)
	{
		return Quaternion.Euler(Apply(from.eulerAngles, to.eulerAngles, t, easing));
	}

	public static Color Apply(Color from, Color to, float t, Type easing)
	{
		if (t <= 0)
		{
			return from;
		}

		if (t >= 1)
		{
			return to;
		}

		var difference = to - from;
		var weight = Interpolation(t, easing);

		return from + difference * weight;
	}

	public static float Interpolation(float t, Type easing)
	{
		t = Mathf.Clamp01(t);

		if (t == 0 || t == 1)
		{
			return t;
		}

		var begin = 0f;
		var distanace = 1f;

		// Out mirrors the In curve as weight = 1 - f(1 - t), so OutQuad at t = 0.25 gives 1 -
		// 0.75² = 0.4375.
		if (HasEaseOutFlag(easing))
		{
			begin = 1;
			distanace = -1;
			t = 1 - t;
		}
		else if (HasEaseInOutFlag(easing))
		{
			// half
			if (t < 0.5f)
			{
				// The first half runs the In curve at double speed, scaled to 0 to 0.5, and the
				// second half runs a mirrored copy from 0.5 to 1; InOutQuad gives 0.125 at t =
				// 0.25 and 0.875 at t = 0.75.
				t *= 2;
				begin = 0;
				distanace = 0.5f;
			}
			else
			{
				t = (1 - t) * 2;
				begin = 1;
				distanace = -0.5f;
			}
		}

		// Out is tested first, so a value that carries both flag bits eases out.
		switch (GetBaseEaseType(easing))
		{
			case Type.Linear: return begin + distanace * Linear(t);
			case Type.Swing: return begin + distanace * Swing(t);
			case Type.Spring: return begin + distanace * Spring(t);

			case Type.InQuad: return begin + distanace * EaseInQuad(t);
			case Type.InCubic: return begin + distanace * EaseInCubic(t);
			case Type.InQuart: return begin + distanace * EaseInQuart(t);
			case Type.InQuint: return begin + distanace * EaseInQuint(t);
			case Type.InSine: return begin + distanace * EaseInSine(t);
			case Type.InExpo: return begin + distanace * EaseInExpo(t);
			case Type.InCirc: return begin + distanace * EaseInCirc(t);
			case Type.InBack: return begin + distanace * EaseInBack(t);
			case Type.InBounce: return begin + distanace * EaseInBounce(t);
			case Type.InElastic: return begin + distanace * EaseInElastic(t);
		}

		return t;
	}

	static bool HasEaseOutFlag(Type easing)
	{
		return (easing & (Type)OutFlag) != 0;
	}

	static bool HasEaseInOutFlag(Type easing)
	{
		return (easing & (Type)InOutFlag) != 0;
	}

	static Type GetBaseEaseType(Type easing)
	{
		return easing & (Type)BaseTypeMask;
	}

	static float Linear(float t)
	{
		return t;
	}

	static float Swing(float t)
	{
		return 0.5f - Mathf.Cos(t * Mathf.PI) / 2;
	}

	static float Spring  (float t)
	{
		t = Mathf.Clamp01 (t);
		// A damped sine is added to t, which overshoots 1 before it settles; at t = 1 the sine
		// term is multiplied by 0 and the outer factor is 1, giving exactly 1.
		t = (Mathf.Sin (t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow (1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t)));
		return t;
	}

	static float EaseInQuad(float t)
	{
		return t * t;
	}

	static float EaseInCubic(float t)
	{
		return t * t * t;
	}

	static float EaseInQuart(float t)
	{
		return t * t * t * t;
	}

	static float EaseInQuint(float t)
	{
		return t * t * t * t * t;
	}

	static float EaseInSine(float t)
	{
		return 1 - Mathf.Cos(t * Mathf.PI / 2);
	}

	static float EaseInExpo(float t)
	{
		// 計算結果が0~1の範囲に収まってくれないため、分岐させる必要がある
		return t == 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
	}

	static float EaseInCirc(float t)
	{
		return 1 - Mathf.Sqrt(1 - t * t);
	}

	static float EaseInBack(float t)
	{
		var s = 1.70158f;
		
		// The result is negative for t below s / (s + 1), about 0.63, so the value first dips
		// under the start before it reaches 1 at t = 1.
		return t * t * ((s + 1) * t - s);
	}

	static float EaseInBounce(float t)
	{
		// Computed as 1 minus an out-bounce of 1 - t built from four parabolic arcs; at t = 0 the
		// last arc gives 0.015625 + 0.984375 = 1, so the result is 0.
		t = 1 - t;

		if (t < 1 / 2.75f)
		{
			return 1 - 7.5625f * t * t;
		}
		else
		{
			if (t < 2 / 2.75f)
			{
				t -= 1.5f / 2.75f;
				
				return 1 - (7.5625f * t * t + 0.75f);
			}
			else if (t < 2.5f/2.75f)
			{
				t -= 2.25f/2.75f;

				return 1 - (7.5625f * t * t + 0.9375f);
			}
			else
			{
				t -= 2.625f/2.75f;

				return 1 - (7.5625f * t * t + 0.984375f);
			}
		}
	}

	static float EaseInElastic(float t)
	{
		var s = 0.075f;

		// After t-- the range is -1 to 0, so the 2^(10t) envelope grows to 1; at t = 1 the sine
		// argument is -π/2, giving -(1)(-1) = 1.
		t--;

		return -Mathf.Pow(2, 10 * t) * Mathf.Sin((t - s) * (2 * Mathf.PI) / 0.3f);
	}
}
