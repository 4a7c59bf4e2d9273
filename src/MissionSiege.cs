/*
 * Mission background for a siege scene built from twin boats, great ships, the player ship and
 * deck, and running pirates. StartAnimation enables every animator and starts a coroutine that
 * brings in each twin boat and then each great ship with random gaps. After that the coroutine
 * loops three countdowns: player shots, pirate runs, and enemy volleys that hit the player deck.
 * StopAnimation stops that coroutine and disables everything again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissionSiege : CustomBackground
{

	/// <summary>
	/// The animators that make up one twin boat, including any number of flag animators.
	/// </summary>
	[System.Serializable]
	public class TwinBoat {
		public Animator twinTransformAnimator;
		public Animator twinAnimator;
		public Animator[] twinFlags;
	}

	/// <summary>
	/// The animators that make up one great ship.
	/// </summary>
	[System.Serializable]
	public class GreatShip {
		public Animator greatshipTransformAnimator;
		public Animator greatshipAnimator;
		public Animator greatshipShot;
		public Animator greatshipFlags;
	}

	public TwinBoat[] twinBoats;
	public GreatShip[] greatShips;
	public Animator playerShip;
	public Animator playerDeck;

	public Animator[] pirates;
	bool running;

	/// <summary>
	/// Intro steps are 0.2 to 2 seconds apart. With two twin boats and two great ships, the intro
	/// lasts between 0.8 and 8 seconds before the loop starts.
	/// </summary>
	public IEnumerator StartCO() {
		playerShip.SetBool ("play", true);
		foreach (TwinBoat twinboat in twinBoats) {
			twinboat.twinTransformAnimator.SetBool ("play", true);
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.2f, 2));
		}
		foreach (GreatShip greatship in greatShips) {
			greatship.greatshipTransformAnimator.SetBool ("play", true);
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.2f, 2));
		}

		// Player shots come every 10 to 12 seconds, enemy volleys every 5 to 10, and pirate runs
		// every 3 to 6.
		float shotCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
		float enemyShotCountdown = 5 + UnityEngine.Random.Range(0f, 5f);
		float pirateCountdown = 3 + UnityEngine.Random.Range(0f, 3f);
		running = true;
		while (running) {
			yield return null;
			shotCountdown-=Time.deltaTime;
			enemyShotCountdown-=Time.deltaTime;
			pirateCountdown-=Time.deltaTime;
			if (shotCountdown <= 0) {
				playerShip.SetTrigger ("shot");
				shotCountdown = 5 + UnityEngine.Random.Range(5f, 7f);
			}
			if (pirateCountdown <= 0) {
				// A random pirate runs; pirates must hold at least one animator once this
				// countdown expires.
				int pirate = Random.Range (0, pirates.Length);
				pirates [pirate].SetTrigger ("run");
				pirateCountdown = 3 + Random.Range (0f, 3f);
			}
			if (enemyShotCountdown <= 0) {
				// The chosen great ship's shot and ship animators fire together with the
				// playerDeck trigger.
				int shooter = Random.Range (0, greatShips.Length);
				greatShips [shooter].greatshipShot.SetTrigger ("shot");
				greatShips [shooter].greatshipAnimator.SetTrigger ("shot");
				playerDeck.SetTrigger ("shot");
				enemyShotCountdown = 5 + Random.Range (0f, 5f);
			}
		}
	}

	public override void StartCountdownAnimation()
	{
	}

	public override void StartAnimation(bool isPause)
	{
		base.StartAnimation(isPause);
		foreach(GreatShip g in greatShips )
		{
			g.greatshipAnimator.enabled=true;
			g.greatshipTransformAnimator.enabled=true;
			g.greatshipFlags.enabled=true;
			g.greatshipShot.enabled=true;
		}
		foreach(TwinBoat t in twinBoats )
		{
			t.twinTransformAnimator.enabled=true;
			t.twinAnimator.enabled=true;
			foreach (Animator a in t.twinFlags) {
				a.enabled = true;
			}
		}
		foreach(Animator a in pirates )
		{
			a.enabled=true;
		}
		playerShip.enabled=true;
		playerDeck.enabled=true;
		StartCoroutine (StartCO ());
	}
	
	public override void StopAnimation(bool isPause)
	{
		running = false;
		// Coroutines are stopped before the base call, so the StopParticles coroutine started
		// inside it still runs.
		StopAllCoroutines();
		base.StopAnimation(isPause);
		foreach(GreatShip g in greatShips )
		{
			g.greatshipAnimator.enabled=false;
			g.greatshipTransformAnimator.enabled=false;
			g.greatshipFlags.enabled=false;
			g.greatshipShot.enabled=false;
		}
		foreach(TwinBoat t in twinBoats )
		{
			t.twinTransformAnimator.enabled=false;
			t.twinAnimator.enabled=false;
			foreach (Animator a in t.twinFlags) {
				a.enabled = false;
			}
		}
		foreach(Animator a in pirates )
		{
			a.enabled=false;
		}
		playerShip.enabled=false;
		playerDeck.enabled=false;
	}

	public override void ManageAnimatorSpeed(float speed) {
		base.ManageAnimatorSpeed (speed);
	}

}
