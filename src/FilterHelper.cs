/*
 * Smooths a stream of compass-style angles in degrees with a moving average over a fixed-size
 * window. Each call to angle adds the newest reading, averages the window, then drops the oldest.
 * The default constructor leaves the window at zeros until init seeds it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FilterHelper
{
	private const int NUMBER_OF_SAMPLES = 25;

	/// <summary>
	/// Holds one fewer than the window size, because angle adds the current value before averaging
	/// and removes one afterwards.
	/// </summary>
	private List<float> angleArchivedList = new List<float>(new float[NUMBER_OF_SAMPLES - 1]);

	private int numberOfSamples = NUMBER_OF_SAMPLES;

	public FilterHelper()
	{
	}

	public FilterHelper(float angle)
	{
		init(angle);
	}

	public float angle(float currentAngle)
	{
		angleArchivedList.Add(currentAngle);
		// Starting values assume inputs in the range 0 to 360.
		float minAngle = 360f;
		float maxAngle = 0f;
		float average = 0f;
		float signedAverage = 0f;
		foreach (float item in angleArchivedList)
		{
			minAngle = (item < minAngle) ? item : minAngle;
			maxAngle = (item > maxAngle) ? item : maxAngle;
			average += item;
			// Maps angles above 180 to negatives so readings either side of zero average
			// correctly: 350 and 10 become -10 and 10, giving 0 rather than 180.
			signedAverage += (item <= 180f) ? item : (item - 360f);
		}
		average /= numberOfSamples;
		signedAverage /= numberOfSamples;
		angleArchivedList.RemoveAt(0);
		// A spread over 300 means the window straddles 0/360, so the signed average is used and
		// wrapped back into 0 to 360.
		if (maxAngle - minAngle > 300f)
		{
			if (signedAverage < 0f)
			{
				signedAverage = signedAverage + 360f;
			}
			return signedAverage;
		}
		return average;
	}

	public void init(float angle)
	{
		for (int i = 0; i < angleArchivedList.Count; i++)
		{
			angleArchivedList[i] = angle;
		}
	}

	public void init(float angle, int numberOfSamples)
	{
		this.numberOfSamples = numberOfSamples;
		// Rebuilds the window at the new size minus one; numberOfSamples must be at least 1.
		angleArchivedList = new List<float>(new float[this.numberOfSamples - 1]);
		init(angle);
	}
}
