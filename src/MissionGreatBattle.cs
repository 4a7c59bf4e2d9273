/*
 * Mission background for a battle between the player ship and several flagships. Starting enables
 * every animator and runs a coroutine that starts the flagship hulls one by one. The coroutine
 * then fires player shots and random enemy volleys on countdowns. The Paused property freezes
 * those countdowns without stopping the coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissionGreatBattle : CustomBackground
{
	/// <summary>
	/// Groups the four animators that make up one enemy flagship.
	/// </summary>
	[System.Serializable]
	public class Flagship {
		public Animator hull;
		public Animator cannon;
		public Animator shot;
		public Animator flag;
	}

	public Flagship[] flagships;
	public Animator playerShip;
	public Animator playerShot;
	bool running;

	public bool Paused {
		get;
		set;
	}

	public override void StartCountdownAnimation()
	{
	}

	public override void StartAnimation(bool isPause)
	{
		base.StartAnimation(isPause);
		playerShip.enabled = true;
		playerShot.enabled = true;
		foreach(Flagship f in flagships)
		{
			f.hull.enabled=true;
			f.flag.enabled=true;
			f.cannon.enabled=true;
			f.shot.enabled=true;
		}
		StartCoroutine (StartCO ());
	}

	public IEnumerator StartCO() {
		playerShip.SetBool ("play", true);
		foreach (Flagship f in flagships) {
			f.hull.SetBool ("play", true);
			// Hulls start 0.2 to 2 seconds apart.
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.2f, 2));
		}
		// Player shots come every 10 to 12 seconds, enemy volleys every 5 to 10.
		float shotCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
		float enemyShotCountdown = 5 + UnityEngine.Random.Range(0f, 5f);
		running = true;
		while (running) {
			yield return null;
			if (!Paused) {
				shotCountdown -= Time.deltaTime;
				enemyShotCountdown -= Time.deltaTime;
				if (shotCountdown <= 0) {
					playerShip.SetTrigger ("shot");
					shotCountdown = 5 + UnityEngine.Random.Range (5f, 7f);
				}
				if (enemyShotCountdown <= 0) {
					// Picks a flagship from 0 to Length-1, so flagships must not be empty when a
					// volley fires; the player's shot animator is triggered alongside.
					int shooter = Random.Range(0, flagships.Length);
					flagships [shooter].cannon.SetTrigger ("shot");
					flagships [shooter].shot.SetTrigger ("shot");
					playerShot.SetTrigger ("shot");
					enemyShotCountdown = 5 + Random.Range (0f, 5f);
				}
			}
		}
	}

	public override void StopAnimation(bool isPause)
	{
		// Coroutines are stopped before the base call, so the StopParticles coroutine that the
		// base starts afterwards is not cancelled. This also ends the loop even during the
		// staggered hull start.
		StopAllCoroutines();
		base.StopAnimation (isPause);
		running = false;
		playerShip.SetBool ("play", false);
		playerShip.enabled=false;
		playerShot.enabled=false;
		foreach(Flagship f in flagships)
		{
			f.hull.SetBool ("play", false);
			f.hull.enabled=false;
			f.flag.enabled=false;
			f.cannon.enabled=false;
			f.shot.enabled=false;
		}
	}

	public override void ManageAnimatorSpeed(float speed) {
		base.ManageAnimatorSpeed (speed);
	}

}
