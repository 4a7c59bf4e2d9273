/*
 * Animates a ScrollRect's vertical position along one of two curves over a set duration, each run
 * as a coroutine started by its public method.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class MerchantScrollAnimation : MonoBehaviour {
	[FormerlySerializedAs ("animationCurve")]
	public AnimationCurve animationCurveYES;

	public AnimationCurve animationCurveNO;

	public ScrollRect scrollRect;

	public float timeToScrollYES;

	public float timeToScrollNO;

	public void ScrollYES()
	{
		StartCoroutine( ScrollCoYES() );
	}

	public IEnumerator ScrollCoYES()
	{
		float t = 0;
		// Normalized time t / duration runs from 0 to just under 1 across frames; a duration of
		// zero or less skips the loop entirely.
		while(t < timeToScrollYES)
		{
			scrollRect.verticalNormalizedPosition = animationCurveYES.Evaluate(t / timeToScrollYES);
			t+= Time.deltaTime;
			yield return null;
		}
	}

	public void ScrollNO()
	{
		StartCoroutine( ScrollCoNO() );
	}

	public IEnumerator ScrollCoNO()
	{
		float t = 0;
		while(t < timeToScrollNO)
		{
			scrollRect.verticalNormalizedPosition = animationCurveNO.Evaluate(t / timeToScrollNO);
			t+= Time.deltaTime;
			yield return null;
		}
	}
}
