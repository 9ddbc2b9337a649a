/*
 * Loads scenes behind a percentage readout, starting with the main menu on its own if flagged for
 * startup. A load by name resets the time scale, waits one second, then loads asynchronously with
 * activation held back until progress is full, waits another second and activates. A Gameplay load
 * asks for an ad once, past 30%. A load by number skips all of this.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using UnityEngine.Advertisements;
public class Loading : MonoBehaviour
{
	[Header("Progress")]
	public Image bar;
	public Text progressText;

	private bool isAdd = false;

	[Header("First Time Loading")]
	public bool isStartUpLoading;

	AsyncOperation ao;

	string firstSceneName = "MainMenu";

	bool showAd = false;

	void Start()
	{
		if (isStartUpLoading) {
			levelName (firstSceneName);
		}

	}


	public void levelName(string levelName){


		if (levelName == "Gameplay") {
			showAd = true;
		} else {
			showAd = false;

		}

		Time.timeScale = 1;



		StartCoroutine (LoadingWithDelay (levelName));
	}

	public void levelName(int levelNo){

		SceneManager.LoadSceneAsync (levelNo);

	}

	IEnumerator LoadingWithDelay(string SceneName){

		yield return new WaitForSeconds(1.0f);

		ao = SceneManager.LoadSceneAsync(SceneName);
		ao.allowSceneActivation = false;



		while (!ao.isDone)
		{

			// Progress stalls at 0.9 while activation is held, so dividing by 0.9 scales it to
			// 0–1; e.g. 0.45 shows 50%.
			float progress = Mathf.Clamp01(ao.progress / 0.9f) ;

			progressText.text = Math.Ceiling( (progress * 100.0f) ).ToString() +"%";




			if ( progress >0.3f && showAd && AdsManager.Instance)
			{
					AdsManager.Instance.OnLoading ();
					showAd = false;
			}


			// The activation check keeps this one-second wait from running more than once.
			if (progress == 1  && !ao.allowSceneActivation)
			{
                yield return new WaitForSeconds(1.0f);
				ao.allowSceneActivation = true;

			}

			yield return null;
		}
		
	}
}
