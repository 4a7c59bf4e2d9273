/*
 * Mission background that fires a "throw" trigger on its extra animator at random intervals of 10
 * to 12 seconds while running. Stopping clears the loop flag and disables that animator.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissionBreakthrough : CustomBackground
{
	public Animator animator;
	bool running;

	IEnumerator StartCO() {
		// 5 plus a random 5 to 7 seconds gives a wait between 10 and 12 seconds.
		float throwCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
		running = true;
		while (running) {
			yield return null;
			throwCountdown-=Time.deltaTime;
			if (throwCountdown <= 0) {
				animator.SetTrigger ("throw");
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
		animator.enabled=true;
		StartCoroutine (StartCO ());
	}
	
	public override void StopAnimation(bool isPause)
	{
		// The loop checks this flag after each frame and exits once it is false.
		running = false;
		base.StopAnimation(isPause);
		animator.enabled=false;
	}

	public override void ManageAnimatorSpeed(float speed) {
		base.ManageAnimatorSpeed (speed);
	}
}
