/*
 * Turns SCButton into an on/off toggle. A valid release flips IsOn, which sets the animator to
 * ACTIVE or IDLE, raises onValueChanged and invokes onClick when the toggle turns on. Group
 * membership is registered on enable and whenever the group property is set, and the group is
 * notified when this toggle turns on.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SCToggle : SCButton
{
	[Serializable]
	public class SCToggleEvent : UnityEvent<bool>
	{
	}
	[SerializeField]
	private SCGenericToggleGroup m_Group;
	[SerializeField]
	private bool _isOn;
	public SCToggle.SCToggleEvent onValueChanged = new SCToggle.SCToggleEvent();
	public SCGenericToggleGroup group
	{
		get
		{
			return this.m_Group;
		}
		set
		{
			this.m_Group = value;
			this.SetToggleGroup(this.m_Group, true);
		}
	}
	public bool IsOn
	{
		get
		{
			return this._isOn;
		}
		set
		{
			if (this._isOn == value)
			{
				return;
			}
			this._isOn = value;
			// Inside an active group, turning off is undone when the group reports no toggle on
			// and forbids switching off, so the toggle stays on and notifies the group again.
			if (this.m_Group != null && base.isActiveAndEnabled && (this._isOn || (!this.m_Group.AnyTogglesOn() && !this.m_Group.allowSwitchOff)))
			{
				this._isOn = true;
				this.m_Group.NotifyToggleOn(this);
			}
			this.BS = ((!this._isOn) ? SCButton.AnimatorButtonState.IDLE : SCButton.AnimatorButtonState.ACTIVE);
			this.onValueChanged.Invoke(this._isOn);
			if (this._isOn && this.onClick != null)
			{
				this.onClick.Invoke();
			}
		}
	}
	protected override void OnEnable()
	{
		base.OnEnable();
		this.SetToggleGroup(this.m_Group, false);
		this.BS = ((!this._isOn) ? SCButton.AnimatorButtonState.IDLE : SCButton.AnimatorButtonState.ACTIVE);
	}
	/// <summary>
	/// Always unregisters first. When called from OnEnable with setMemberValue false, it
	/// re-registers with the same group; no on-notification is sent because newGroup equals
	/// previousGroup.
	/// </summary>
	private void SetToggleGroup(SCGenericToggleGroup newGroup, bool setMemberValue)
	{
		SCGenericToggleGroup previousGroup = this.m_Group;
		if (this.m_Group != null)
		{
			this.m_Group.UnregisterToggle(this);
		}
		if (setMemberValue)
		{
			this.m_Group = newGroup;
		}
		if (this.m_Group != null && base.isActiveAndEnabled)
		{
			this.m_Group.RegisterToggle(this);
		}
		if (newGroup != null && newGroup != previousGroup && this.IsOn && base.isActiveAndEnabled)
		{
			this.m_Group.NotifyToggleOn(this);
		}
	}
	protected override void onValidPointerUp()
	{
		this.IsOn = !this._isOn;
		this.BS = ((!this._isOn) ? SCButton.AnimatorButtonState.IDLE : SCButton.AnimatorButtonState.ACTIVE);
	}
	/// <summary>
	/// While held, dragging out falls back to the toggle's resting look, ACTIVE when on, instead of
	/// always IDLE.
	/// </summary>
	protected override void onPerimeterCrossed()
	{
		int restingState = (!this._isOn) ? SCButton.AnimatorButtonState.IDLE : SCButton.AnimatorButtonState.ACTIVE;
		this.BS = ((this.currentCursorState == SCButton.CursorState.Inside) ? SCButton.AnimatorButtonState.PRESSED : restingState);
	}
}
