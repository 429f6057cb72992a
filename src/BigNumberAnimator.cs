using System;
using UnityEngine;

/// <summary>
/// Counts a shown amount from its value to a new one over a short time on the frame loop.
/// </summary>
[Serializable]
public class BigNumberAnimator
{
	public float duration = 0.5f;

	BigNumber from, to;
	float start = -1f;

	/// <summary>Shows the value at once and returns its text.</summary>
	public string SetValue(BigNumber value)
	{
		from = to = value;
		start = -1f;
		return value.GetAmount();
	}

	public void SetDesiredNumber(BigNumber value)
	{
		from = Current(false);
		to = value;
		start = Time.time;
	}

	/// <summary>True until the final value has been computed once.</summary>
	public bool IsAnimating() => start >= 0f;

	public string ComputedValueString() => Current(true).GetAmount();

	public void StopAnimation()
	{
		from = to;
		start = -1f;
	}

	BigNumber Current(bool finish)
	{
		if (start < 0f)
			return to;
		var t = Mathf.Clamp01((Time.time - start) / duration);
		if (finish && t >= 1f)
			start = -1f;
		return from + (to - from) * t;
	}
}
