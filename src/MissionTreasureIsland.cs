/*
 * Mission background with one pirate animator that receives a "shot" trigger every 10 to 12
 * seconds while the background runs. The pirate animator is enabled on start and disabled on stop.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissionTreasureIsland : CustomBackground
{
	public Animator pirata;

	bool running;

	IEnumerator StartCO() {
		float shotCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
		running = true;
		while (running) {
			yield return null;
			shotCountdown-=Time.deltaTime;
			if (shotCountdown <= 0) {
				pirata.SetTrigger ("shot");
				shotCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
			}
		}
	}

	public override void StartCountdownAnimation()
	{
		
	}

	public override void StartAnimation(bool isPause) {
		base.StartAnimation (isPause);
		pirata.enabled = true;
		StartCoroutine (StartCO ());
	}

	public override void StopAnimation(bool isPause)
	{
		// Clearing the flag lets the shot loop end on its next frame.
		running = false;
		pirata.enabled=false;
		base.StopAnimation(isPause);
	}

	public override void ManageAnimatorSpeed(float speed) {
		base.ManageAnimatorSpeed (speed);
	}
}
