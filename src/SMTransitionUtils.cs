using UnityEngine;

/// <summary>
/// Utility functions to be used by transition effects.
/// </summary>
public class SMTransitionUtils
{	
	/// <summary>
	/// Smoothes the progress of an animation over time.
	/// </summary>
	/// <param name="duration">Duration.</param>
	/// <param name="time">Time.</param>
	public static float SmoothProgress(float startOffset, float duration, float time)
	{ 
		return Mathf.SmoothStep(0f, 1f, Progress(startOffset, duration, time));
	}

	/// <summary>
	/// Time before startOffset counts as 0 and time past startOffset + duration counts as 1. With
	/// offset 0, duration 2 and time 0.5 it gives 0.25. Duration must be above zero.
	/// </summary>
	public static float Progress(float startOffset, float duration, float time)
	{
		return Mathf.Clamp(time - startOffset, 0f, duration) / duration;
	}
	
	/// <summary>
	/// Converts the value into an absolute screen size (pixels).
	/// If the value is between 0 and 1, it is treated as a ratio using the
	/// screen size as a reference.
	/// </summary>
	public static int ToAbsoluteSize(float value, int maxSize)
	{
		// Values up to 1 are ratios of maxSize, so 0.5 of 1080 gives 540. Larger values are
		// pixels, floored and clamped to [0, maxSize].
		if (value <= 1)
		{
			value = maxSize * value;
		}
		return (int)Mathf.Clamp(Mathf.Floor(value), 0, maxSize);
	}
}
