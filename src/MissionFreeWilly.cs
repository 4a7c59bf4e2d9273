/*
 * Mission background with two ships whose "play" flag is toggled on independent random timers
 * while the background runs. StartAnimation enables the ship animators and starts the loop;
 * StopAnimation clears the loop flag and disables them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissionFreeWilly : CustomBackground
{
	public Animator[] shipanimators;
	bool running;
	
	/// <summary>
	/// Each countdown lasts 10 to 12 seconds (5 plus 5 to 7). When one expires, that ship's "play"
	/// flag flips, so each ship alternates between playing and idle. Needs at least two ship
	/// animators.
	/// </summary>
	IEnumerator StartCO() {
		float firstShipCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
		float secondShipCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
		running = true;
		while (running) {
			yield return null;
			firstShipCountdown-=Time.deltaTime;
			secondShipCountdown-=Time.deltaTime;
			if (firstShipCountdown <= 0) {
				shipanimators[0].SetBool ("play", !shipanimators [0].GetBool ("play"));
				firstShipCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
			}
			if (secondShipCountdown <= 0) {
				shipanimators[1].SetBool ("play", !shipanimators [1].GetBool ("play"));
				secondShipCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
			}
		}
	}
	
	public override void StartCountdownAnimation()
	{
		
	}
	
	public override void StartAnimation(bool isPause)
	{
		base.StartAnimation(isPause);

		foreach(Animator a in shipanimators)
		{
			a.enabled=true;
		}
		StartCoroutine (StartCO ());
	}
	
	public override void StopAnimation(bool isPause)
	{
		// Cleared first so the loop ends on its next frame.
		running = false;
		base.StopAnimation(isPause);

		foreach(Animator a in shipanimators)
		{
			a.enabled=false;
		}
	}

	public override void ManageAnimatorSpeed(float speed) {
		base.ManageAnimatorSpeed (speed);
	}

}
