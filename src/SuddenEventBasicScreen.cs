using UnityEngine;
using System.Collections;

/// <summary>
/// A base class to all sudden event screens. The parameter PrefabName to this object must be the same as the
/// prefab's name and is used to instantiate and load the the sudden event prefab.
/// </summary>
[ExecuteInEditMode]
public class SuddenEventBasicScreen : MonoBehaviour {

	public GameObject inputInhibitor;

	private ABTimerScreen parent;

	public virtual void Initialize(string parameters, ABTimerScreen parent)
	{
		parent.stackManager.SharedGraphic.ActivateEventAnimation();

		this.parent = parent;

		if (inputInhibitor){
			StartCoroutine(InputInhibitorDelay());
		}
	}

	public void CloseEventScreen()
	{
		parent.CloseSuddenEventScrren();
	}

	private IEnumerator InputInhibitorDelay()
	{
		yield return new WaitForSeconds(1f);
		inputInhibitor.SetActive(true);
	}
}
