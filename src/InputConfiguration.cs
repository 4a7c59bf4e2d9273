/*
 * Serializable settings for one input: step, default, bounds and scoring flags.
 */
using System;

[Serializable]
public class InputConfiguration
{
	public string description;
	public int step;
	public int defValue;
	public InputSlot.InputBounds valueBounds;
	public int scoreMultiplayer;
	public bool isWinningConditionCheck;
}
