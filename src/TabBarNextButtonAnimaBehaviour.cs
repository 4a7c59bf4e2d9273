/*
 * Tracks how far the animator state has played, so IsReadyForNext turns true once normalized time
 * reaches 1.0 (one full pass); on state exit it moves the animated RectTransform to its first
 * child's position.
 */
using UnityEngine;

public class TabBarNextButtonAnimaBehaviour : StateMachineBehaviour 
{
	private float currentStateNormalizedTime;

	public bool IsReadyForNext
	{
		get 
		{ 
			return currentStateNormalizedTime >= 1.0f;
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		currentStateNormalizedTime = 0.0f;
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponent<RectTransform>().position = animator.gameObject.transform.GetChild(0).position;
	}

	override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		currentStateNormalizedTime = stateInfo.normalizedTime;
	}
}
