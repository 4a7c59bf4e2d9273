/*
 * Mission background whose custom animators are enabled and disabled together with the background.
 * While it runs, the first two animators get a "throw" trigger together every 10 to 12 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissionTreasureMap : CustomBackground
{
	/// <summary>
	/// Serializable wrapper for the extra animators; the throw loop requires at least two entries.
	/// </summary>
	[System.Serializable]
	public class CustomAnimator {
		public Animator[] animators;
	}

	public CustomAnimator customAnimator;

	bool running;
	
	IEnumerator StartCO() {
		float throwCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
		running = true;
		while (running) {
			yield return null;
			throwCountdown-=Time.deltaTime;
			if (throwCountdown <= 0) {
				customAnimator.animators[0].SetTrigger ("throw");
				customAnimator.animators[1].SetTrigger ("throw");
				throwCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
			}
		}
	}

	public override void StartCountdownAnimation()
	{
	}

	public override void StartAnimation(bool isPause)
	{
		base.StartAnimation(isPause);
		foreach(Animator a in customAnimator.animators)
		{
			a.enabled=true;
		}
		StartCoroutine (StartCO ());
	}
	
	public override void StopAnimation(bool isPause)
	{
		// Clears the loop flag before the base stop so the throw loop exits on its next frame.
		running = false;
		base.StopAnimation(isPause);
		foreach(Animator a in customAnimator.animators)
		{
			a.enabled=false;
		}
	}

	public override void ManageAnimatorSpeed(float speed) {
		base.ManageAnimatorSpeed (speed);
	}
}
