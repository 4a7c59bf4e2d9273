using UnityEngine.UI;
using System;

[Serializable]
public class FameThresholds
{
	public int[] thresholds;

	public FameThresholds()
	{
		thresholds = new int[2];
	}

	public FameThresholds(int t1, int t2)
	{
		thresholds = new [] { t1, t2 };
	}

	public int Length { get { return thresholds.Length; } }

	// naming is confusing since the first rank is the second star
	public int SecondStarThreshold { get { return thresholds[0]; } set { thresholds[0] = value; } }
	public int ThirdStarThreshold { get { return thresholds[1]; } set { thresholds[1] = value; } }

}
