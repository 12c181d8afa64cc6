using System.Collections.Generic;
using UnityEngine;

public class FilterHelper
{
	private const int NUMBER_OF_SAMPLES = 25;

	/// <summary>
	/// Holds one sample fewer than the window. angle() appends the new sample before averaging and
	/// drops the oldest afterwards.
	/// </summary>
	private List<float> angleArchivedList = new List<float>(new float[24]);

	private int numberOfSamples = 25;

	public FilterHelper()
	{
	}

	public FilterHelper(float angle)
	{
		init(angle);
	}

	/// <summary>
	/// Moving average over numberOfSamples angles, in degrees within 0..360. With the default
	/// constructor, the history starts as zeros.
	/// </summary>
	public float angle(float currentAngle)
	{
		angleArchivedList.Add(currentAngle);
		float num = 360f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		foreach (float item in angleArchivedList)
		{
			num = ((item < num) ? item : num);
			num2 = ((item > num2) ? item : num2);
			num3 += item;
			num4 += ((item <= 180f) ? item : (item - 360f));
		}
		num3 /= (float)numberOfSamples;
		num4 /= (float)numberOfSamples;
		angleArchivedList.RemoveAt(0);
		// A spread over 300 means the samples straddle 0/360. For example, 350 and 10 become -10
		// and 10 and average to 0, not 180.
		if (num2 - num > 300f)
		{
			if (num4 < 0f)
			{
				num4 = num4 + 360f;
			}
			return num4;
		}
		return num3;
	}

	public void init(float angle)
	{
		for (int i = 0; i < angleArchivedList.Count; i++)
		{
			angleArchivedList[i] = angle;
		}
	}

	/// <summary>
	/// numberOfSamples must be at least 1, because the history holds numberOfSamples - 1 entries.
	/// </summary>
	public void init(float angle, int numberOfSamples)
	{
		this.numberOfSamples = numberOfSamples;
		angleArchivedList = new List<float>(new float[this.numberOfSamples - 1]);
		init(angle);
	}
}
