/*
 * Drives a popup's view. Title and Message write label text only when that label is assigned, and
 * DisplayBackground shows or hides the background object, reading false when none is set. Buttons
 * report their id through OnButtonPressed to ButtonPressed subscribers, and Dispose destroys the
 * whole GameObject.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GenericPopup : MonoBehaviour
{
	public TextMeshProUGUI titleLabel;
	public TextMeshProUGUI messageLabel;
	public TextMeshProUGUI cancelLabel;
	public TextMeshProUGUI confirmLabel;
	public TextMeshProUGUI cancelLabel2;
	public TextMeshProUGUI confirmLabel2;

	public Animator popupAnimator;
	public RectTransform animationRect;

	public Button[] popupButtons;
	public GameObject background;

	public event Action<int> ButtonPressed;

	public string Title
	{
		set
		{
			if (titleLabel != null)
			{
				titleLabel.text = value;
			}
		}
	}

	public string Message
	{
		set
		{
			if (messageLabel != null)
			{
				messageLabel.text = value;
			}
		}
	}

	public bool DisplayBackground
	{
		get
		{
			return background != null && background.activeSelf;
		}
		set
		{
			if (background != null)
			{
				background.SetActive(value);
			}
		}
	}

	/// <summary>
	/// Called by the popup buttons (their onClick passes the button id)
	/// </summary>
	public void OnButtonPressed(int buttonId)
	{
		// A press with no subscriber is ignored.
		if (ButtonPressed != null)
		{
			ButtonPressed(buttonId);
		}
	}

	public virtual void OnWillClose()
	{
	}

	public void Dispose()
	{
		Destroy(gameObject);
	}
}
