using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissionTreasureIsland : CustomBackground
{
	public Animator pirata;

	bool running;

	IEnumerator StartCO() {
		float throwCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
		running = true;
		while (running) {
			yield return null;
			throwCountdown-=Time.deltaTime;
			if (throwCountdown <= 0) {
				pirata.SetTrigger ("shot");
				throwCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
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
		running = false;
		pirata.enabled=false;
		base.StopAnimation(isPause);
	}

	public override void ManageAnimatorSpeed(float speed) {
		base.ManageAnimatorSpeed (speed);
	}
}
