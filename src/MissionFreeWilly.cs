using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissionFreeWilly : CustomBackground
{
	public Animator[] shipanimators;
	bool running;
	
	IEnumerator StartCO() {
		float throwCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
		float throwCountdown2 = 5 + UnityEngine.Random.Range(5f, 7f);
		running = true;
		while (running) {
			yield return null;
			throwCountdown-=Time.deltaTime;
			throwCountdown2-=Time.deltaTime;
			if (throwCountdown <= 0) {
				shipanimators[0].SetBool ("play", !shipanimators [0].GetBool ("play"));
				throwCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
			}
			if (throwCountdown2 <= 0) {
				shipanimators[1].SetBool ("play", !shipanimators [1].GetBool ("play"));
				throwCountdown2 = 5 + UnityEngine.Random.Range(5f, 7f);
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
