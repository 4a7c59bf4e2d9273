using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A sudden event that inserts a parameter to the text, like a number for example.
/// You specify the number by putting {0} in the text.
/// The text parametricText is optional. If free for you to add more logics to the script.
/// </summary>
public class SuddenEventParametricScreen : SuddenEventBasicScreen
{
	/// <summary>
	/// Optional.
	/// </summary>
	public Text parametricText;

	private string parameters;

	public override void Initialize(string parameters, ABTimerScreen parent)
	{
		base.Initialize(parameters, parent);
		this.parameters = parameters;
	}

	private void Start()
	{
		if (parametricText != null)
		{
			parametricText.text = parametricText.text.Replace("{0}", parameters);
		}
	}
}
