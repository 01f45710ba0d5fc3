/*
 * Performs scene changes behind a full-screen black image. LoadScene starts a coroutine on the
 * persistent LoadManager that fades to black, loads the scene asynchronously, fades back unless a
 * movie is expected, and then restores touch input. LoadParameters carries the fade time and
 * whether to keep the screen black.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadParameters
{
	public bool keepBlackScreenUntilMovie;
	public float fadeTime = 1.5f;

	public LoadParameters()
	{
	}

	public LoadParameters(bool keepBlackScreenForMovie, float fade)
	{
		keepBlackScreenUntilMovie = keepBlackScreenForMovie;
		fadeTime = fade;
	}
}

public class LoadManager : MonoBehaviour
{
	static LoadManager instance;
	[SerializeField]
	private Image blackScreen;
	private bool loadInProgress;

	void Awake()
	{
		if (!instance)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			instance.OnStartup();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnStartup()
	{
	}

	public static bool LoadInProgress()
	{
		return instance.loadInProgress;
	}

	public static void LoadScene(string sceneName, LoadParameters loadParams)
	{
		instance.StartCoroutine(instance.LoadScene_Coroutine(sceneName, loadParams));
	}

	IEnumerator LoadScene_Coroutine(string sceneName, LoadParameters loadParams)
	{
		loadInProgress = true;
		Debug.Log("Starting load: " + sceneName);

		RALNONOTouchProxy.SetTouchControlsEnabled(false);
		blackScreen.gameObject.SetActive(true);
		// The black image blocks raycasts for the whole load so that UI underneath cannot be
		// pressed, and touch controls are off as well.
		blackScreen.raycastTarget = true;

		yield return RALNONOImageUtils.FadeImageAlpha(blackScreen, loadParams.fadeTime, 0f, 1f);

		AsyncOperation loadOp = SceneManager.LoadSceneAsync(sceneName);
		while (!loadOp.isDone)
		{
			yield return null;
		}

		RALNONOTouchProxy.Cleanup();

		if (!loadParams.keepBlackScreenUntilMovie)
		{
			yield return RALNONOImageUtils.FadeImageAlpha(blackScreen, loadParams.fadeTime, 1f, 0f);
		}

		blackScreen.raycastTarget = false;

		loadInProgress = false;

		// With a movie pending, the image is made transparent after half a second but left active,
		// instead of being faded out.
		if (loadParams.keepBlackScreenUntilMovie)
		{
			yield return RALNONOTime.WaitForSeconds_FramerateIndependent(0.5f, false, false);
			blackScreen.color = Color.clear;
		}
		else
		{
			blackScreen.gameObject.SetActive(false);
		}

		// Touch controls stay disabled while a movie is in progress.
		if (!MovieManager.MovieInProgress())
		{
			RALNONOTouchProxy.SetTouchControlsEnabled(true);
		}

		yield return null;
	}
}
