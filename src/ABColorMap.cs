/*
 * Returns the color whose description exactly matches the given key, scanning entries in order so
 * the first match wins, and magenta when none match.
 */
using UnityEngine;

public class ABColorMap : ScriptableObject
{
	[System.Serializable]
	public struct UserInputIconsColors
	{
		public string description;
		public Color color;
	}
	public UserInputIconsColors[] inputsIconsColors;

	public Color GetUserInputIconColor(string inputKey)
	{
		foreach (var io in this.inputsIconsColors)
		{
			if (io.description.Equals(inputKey))
			{
				return io.color;
			}
		}

		return Color.magenta;
	}
}
