/*
 * Mission background that adds lookout animators to the base freeze and resume cycle. The first
 * lookout's "play" flag follows the start and stop calls, and all lookouts are enabled, disabled
 * and speed-scaled together with the background.
 */
using UnityEngine;

[System.Serializable]
public class MissionEscape : CustomBackground
{
	public Animator[] lookoutAnimators;
	
	public override void StartAnimation(bool isPause) {
		base.StartAnimation (isPause);
		// Requires at least one lookout animator.
		lookoutAnimators [0].SetBool ("play", true);
		foreach(Animator a in lookoutAnimators)
		{
			a.enabled=true;
		}
	}
	
	public override void StopAnimation(bool isPause) {
		base.StopAnimation (isPause);
		
		lookoutAnimators [0].SetBool ("play", false);

		foreach(Animator a in lookoutAnimators)
		{
			a.enabled=false;
		}
	}

	public override void ManageAnimatorSpeed(float speed) {
		base.ManageAnimatorSpeed (speed);
		
		foreach (Animator a in lookoutAnimators) {
			a.speed = speed;
		}
	}

}
