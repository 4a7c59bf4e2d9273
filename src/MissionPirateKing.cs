/*
 * Mission background that shows vote figures for the player side and for blackbeard. Figures are
 * shown one at a time through ActivateVoters, and their animators are toggled with the background.
 */
using UnityEngine;

[System.Serializable]
public class MissionPirateKing : CustomBackground
{
	public Animator[] playerVotes;
	public Animator[] blackbeardVotes;
	bool running;

	/// <summary>
	/// isPlayer picks the list and index picks the figure. An already active figure is left as it
	/// is, and an index outside the list throws.
	/// </summary>
	public void ActivateVoters(bool isPlayer, int index) {
		if (isPlayer) {
			if (!playerVotes [index].gameObject.activeInHierarchy) {
				playerVotes [index].gameObject.SetActive (true);
			}
		} else {
			if (!blackbeardVotes [index].gameObject.activeInHierarchy) {
				blackbeardVotes [index].gameObject.SetActive (true);
			}
		}
	}

	public override void StartCountdownAnimation()
	{
	}
	
	public override void StartAnimation(bool isPause)
	{
		// Voter animators are enabled before the base call here, and in StopAnimation they are
		// disabled before the base call too.
		foreach (Animator a in blackbeardVotes) {
			a.enabled = true;
		}
		foreach (Animator a in playerVotes) {
			a.enabled = true;
		}
		base.StartAnimation(isPause);
	}
	
	public override void StopAnimation(bool isPause)
	{
		foreach (Animator a in blackbeardVotes) {
			a.enabled = false;
		}
		foreach (Animator a in playerVotes) {
			a.enabled = false;
		}
		running = false;
		base.StopAnimation(isPause);
	}

	public override void ManageAnimatorSpeed(float speed) {
		base.ManageAnimatorSpeed (speed);
	}
}
