/*
 * Groups SCToggle objects so that one toggle can turn the others off. NotifyToggleOn sets IsOn to
 * false on every registered toggle except the one passed, AnyTogglesOn reports whether any toggle
 * is on, and registering the same toggle twice adds nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SCGenericToggleGroup : MonoBehaviour
{
	public bool allowSwitchOff;
	private List<SCToggle> m_Toggles = new List<SCToggle>();
	public void RegisterToggle(SCToggle toggle)
	{
		if (!this.m_Toggles.Contains(toggle))
		{
			this.m_Toggles.Add(toggle);
		}
	}
	public void UnregisterToggle(SCToggle toggle)
	{
		this.m_Toggles.Remove(toggle);
	}
	public bool AnyTogglesOn()
	{
		return this.m_Toggles.Exists(t => t.IsOn);
	}
	public void NotifyToggleOn(SCToggle toggle)
	{
		for (int i = 0; i < this.m_Toggles.Count; i++)
		{
			if (this.m_Toggles[i] != toggle)
			{
				this.m_Toggles[i].IsOn = false;
			}
		}
	}
}
