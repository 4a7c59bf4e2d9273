/*
 * Boot scene that shows the splash, then hands over to the main menu. Aspect is read by the menu
 * and gameplay scenes to detect wide screens; here it also keeps a wide-screen object alive across
 * scene loads. loadMainMenu waits 6.5 seconds or until the skip flag is set, loads the main menu
 * additively, then unloads this scene. SkipSplashScreen adds 10 seconds so the wait ends on the
 * next frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CiurmAppInitialLoading : MonoBehaviour 
{
	public Animator loadingAnimator;
	public GameObject eventSystemGameObject;
	public GameObject exclusives185;
	float elapsedTime;

	public static float Aspect
	{
		get
		{
			return (float)Screen.width / (float)Screen.height;
		}
	}

	void Awake()
	{
		var isContainingExclusivePortion = false;

		float aspect = Aspect;
		Debug.Log(aspect);
		isContainingExclusivePortion = aspect >= 1.83f;
		if (isContainingExclusivePortion)
		{
			exclusives185.SetActive(true);
			DontDestroyOnLoad(exclusives185.gameObject);
		}

		// A value of -1 is SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;
		
		Input.multiTouchEnabled = false;
		StartCoroutine(loadMainMenu());
	}
	
	IEnumerator loadMainMenu()
	{
		do
		{
			yield return null;
			elapsedTime += Time.deltaTime;
		}
		while(elapsedTime < 6.5 && loadingAnimator.GetBool("skipSplashScreen") == false);
		
		eventSystemGameObject.SetActive(false);
		
		yield return SceneManager.LoadSceneAsync((int)ABScenes.MainMenu, LoadSceneMode.Additive);
		loadingAnimator.SetBool("loading", false);
		
		SceneManager.UnloadScene((int)ABScenes.Init);
	}
	
	public void SkipSplashScreen()
	{
		elapsedTime += 10;
		loadingAnimator.SetBool("skipSplashScreen", true);
	}
}
