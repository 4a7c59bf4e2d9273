/*
 * Mission background with no behaviour of its own; every call passes straight to the base freeze,
 * resume and speed handling.
 */
using UnityEngine;

[System.Serializable]
public class MissionKraken : CustomBackground
{
	public override void StartCountdownAnimation()
	{
	}
	
	public override void StartAnimation(bool isPause)
	{
		base.StartAnimation(isPause);
	}
	
	public override void StopAnimation(bool isPause)
	{
		base.StopAnimation(isPause);
	}

	public override void ManageAnimatorSpeed(float speed) {
		base.ManageAnimatorSpeed (speed);
	}
}
