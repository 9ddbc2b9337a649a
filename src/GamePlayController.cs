/*
 * Runs one gameplay round. Awake reads the level, target count and time limit from PlayerPrefs.
 * The countdown begins only when the gun selection event calls GameStart, and Update ticks it down
 * unless the game is paused. A round ends through OnGameOver (time out or PlayerDead) or through
 * LevelCompleted, which starts OnGameUp. Both endings set the static isOver flag, show a popup,
 * stars and a typed-out message indexed by level, then load MainMenu; OnGameUp also advances the
 * per-series progress keys. Pausing instantiates a pause menu whose buttons route through
 * pauseButtonsAction to showLoadingBar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.AI;

public class GamePlayController : MonoBehaviour {

	/// <summary>
	/// A zero-based index into MissionCompleteMsg and MissionFailedMsg, set in Awake from the
	/// stored level number minus one.
	/// </summary>
	public int level;
	public int size;

	public AudioClip click;

	public GameObject pauseMenu;

	public UnityEngine.AI.NavMeshAgent agent;

	public int chiefs;
	public int rangers;
	public int commandors;
	public int soldiers;


	public float time ;


	public AudioSource Musics;
	public GameObject PopObj;


	// Objective Panel instance
	public GameObject ObjectivePanel;

	// Is Game Started instance
	private bool isGameStarted = false;

	//Timer Text Reference
	public Text GameTimerTxt;

	//target killed
	public int total_target = 5;

	//loading Instance
	private bool isLoading = false;

	// loading Object
	public GameObject LoadingObj;

	// controller Object
	public GameObject ControllerObj;

	// hit text
	public Text hitText;

	// target text
	public Text targetText;

	// score text
	public Text scoreTxt;

	public Image blacky;

	private string action;

	private int targetKilled;
	private bool isTimeUp;
	public Text progressTxt;

	private int targetKilledShotgun;

	// Grenate text
	public Text GrenateText;
	public GameObject GrenateButton;

	// Mission Status Popup
	public GameObject MissionStatusPopUp;

	public string[] MissionCompleteMsg;
	public string[] MissionFailedMsg;

	public GameObject[] StarsActive;
	public Text LevelStatusText;
	public Text LevelStatusMsg;
	AudioSource LevelAudio;
	AudioSource LevelStatusTypeWrite;
	public AudioClip[] LevelStatusAudios;
	public AudioClip LevelSound;
	public AudioClip typeWriteAudio;
	/// <summary>
	/// Static, so every instance shares it. Both ending coroutines set it, which stops the
	/// countdown in Update and makes PlayerDead return early.
	/// </summary>
	public static bool isOver = false;

	public GunSelectionScript ref_GunSelectionScript;

	int myScore;
	int myBonus;

	public GameObject CanvasObj;

	public bool isPause;

	public void UpdatePressText(int value)
	{
		progressTxt.text = value + " Enemies left";
	}

	/// <summary>
	/// Every hit after death calls this again; once the game is over it does nothing more.
	/// </summary>
	public void PlayerDead()
	{
		if (isOver)
			return;
		isGameStarted = false;
		StartCoroutine (OnGameOver ());
	}

	void Awake()
	{
		// Two extra sources let the level sound and the typewriter clip play independently. The
		// typewriter loop checks isPlaying on its own source only.
		LevelAudio = gameObject.AddComponent<AudioSource>();
		LevelStatusTypeWrite = gameObject.AddComponent<AudioSource>();

		if (PlayerPrefs.GetString ("Musics").Equals ("True")) {
			Musics.Play ();
		} else
			Musics.Stop ();

		// This must be resolved here because OnEnable, which Unity calls after Awake, subscribes
		// to its event without a null check.
		if (ref_GunSelectionScript == null) {
			ref_GunSelectionScript = FindObjectOfType<GunSelectionScript>();
		}

		blacky.CrossFadeAlpha (0f, 0.01f, true);
		isPause = false;
		// hit text
		hitText.CrossFadeAlpha (0f, 1f, true);
		// The key is the GPSeason string plus the GPSeries string plus "_Level"; a stored 3 gives
		// level index 2.
		level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries")+"_Level") - 1;
		total_target = PlayerPrefs.GetInt ("GP" + PlayerPrefs.GetString ("GPTarget"));
		PlayerPrefs.SetInt ("LevelBonus", 0);
		// Hud sets timeScale to 0 when pausing, so resetting it here makes each scene start
		// running.
		Time.timeScale = 1;
		time = PlayerPrefs.GetFloat ("GPTime");

		// A missing GPTime reads as 0. In that case the round falls back to 90 seconds and uses
		// the first entry of each message array.
		if (time <= 0) {
			level = 0;
			time = 90;
		}

		UpdateGrenateText ();
	}

	void OnEnable()
	{
		// The countdown stays idle until this event fires. The matching removal in OnDisable stops
		// the event from calling into a disabled controller.
		ref_GunSelectionScript.GunSelectionClicked += GameStart;
	}

	void OnDisable()
	{
		ref_GunSelectionScript.GunSelectionClicked -= GameStart;
	}

	// Hiding banner
	public void HideBanner()
	{
		if(AdsManager.Instance)
		{
			AdsManager.Instance.HideBanner();
		}
	}

	void GameStart()
	{
		isGameStarted = true;
	}

	public void UpdateGrenateText()
	{
		// With no grenades the button is hidden and the count text is left as it was.
		if (GunStoreController.Instance.GetGrenadeCount () > 0) {
			GrenateButton.SetActive (true);
			GrenateText.text = GunStoreController.Instance.GetGrenadeCount ().ToString ();
		} else {
			GrenateButton.SetActive (false);
		}
	}

	// Update
	void Update()
	{
		// setPauseStatus can set isPause without touching timeScale, so the countdown also has to
		// stop here.
		if (isPause)
			return;
		// Validating logic
		if(isGameStarted && !isOver)
		{
			// calculating time
			time -= Time.deltaTime;
			// For example, time 125.4 gives minutes 2, hours 0 and seconds 5, shown as "00:2:05".
			// Minutes are not reduced modulo 60.
			float minutes = Mathf.FloorToInt(time / 60);
			float hours = Mathf.FloorToInt(minutes / 60);
			float seconds = Mathf.FloorToInt(time - minutes * 60);
			GameTimerTxt.text = string.Format("{00:00}:{01:0}:{02:00}", hours,minutes, seconds);
			// Clearing isGameStarted before starting the coroutine keeps later frames from
			// starting OnGameOver again.
			if(time < 1)
			{
				time = 0;
				isGameStarted = false;
				StartCoroutine (OnGameOver ());
			}
		}
	}

	public void addBonus(int value)
	{
		PlayerPrefs.SetInt ("LevelBonus", (PlayerPrefs.GetInt ("LevelBonus")) + value);
	}

	// hit notification
	public void getHitPoint(string name)
	{
		hitText.text = name + " Shot";
		// Fades in over 0.2 s, and the delayed coroutine fades it out two seconds later.
		hitText.CrossFadeAlpha (1f, 0.2f, true);
		StartCoroutine (delayed ());
	}

	IEnumerator delayed()
	{
		yield return new WaitForSeconds (2f);
			hitText.CrossFadeAlpha (0f, 0.2f, true);
	}

	public void getHitScore(int score)
	{
		scoreTxt.text = score.ToString ();
	}

	/// <summary>
	/// Writes the running bonus into "LevelBonus", overwriting whatever addBonus added.
	/// </summary>
	public void addScoreBonus(int score,int bonus)
	{
		// Score and bonus accumulate in fields for this scene only. After every call the score is
		// also written to "PlayerGameScore".
		myScore += score;
		myBonus += bonus;
		scoreTxt.text = myScore.ToString ();
		PlayerPrefs.SetInt ("PlayerGameScore", myScore);

		PlayerPrefs.SetInt ("LevelBonus", myBonus);
	}

	public IEnumerator OnGameOver(){
		// Written before MainMenu loads; OnGameUp writes "GameUp" to the same key.
		PlayerPrefs.SetString ("GameStatus", "GameOver");
		isOver = true;
		if (PlayerPrefs.GetString ("GPSeries").Equals ("Daily")) {
			GameConstants.setDailyMission ("NotDone");
		}
		Musics.Stop ();
		Musics.volume = 1F;
		Musics.PlayOneShot(LevelStatusAudios[1]);

		LevelStatusText.gameObject.SetActive (false);
		LevelStatusMsg.gameObject.SetActive (false);

		yield return new WaitForSeconds (1f);

		LevelAudio.PlayOneShot (LevelSound);

		MissionStatusPopUp.SetActive (true);
		LeanTween.move (MissionStatusPopUp.GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEase(LeanTweenType.easeInOutBack);

		yield return new WaitForSeconds (1f);

		LevelAudio.PlayOneShot (LevelSound);

		LevelStatusText.transform.localScale = Vector3.one * 2f;
		LevelStatusText.gameObject.SetActive (true);
		LevelStatusText.text = "Game Over";
		LeanTween.scale (LevelStatusText.gameObject, Vector3.one, 0.5f).setEase (LeanTweenType.easeOutBack);

		// The int overload excludes the upper bound, so with three star objects this yields 0 or 1
		// stars. Each star shown adds a 0.5 s wait.
		int randomStars = UnityEngine.Random.Range (0, StarsActive.Length - 1);
		int index = 0;
		while (randomStars > 0) {
			StarsActive [index].SetActive (true);
			LeanTween.move (StarsActive [index].GetComponent<RectTransform> (), Vector3.zero, 0.5f).setEase (LeanTweenType.easeInOutBack);
			LevelAudio.PlayOneShot (LevelSound);
			yield return new WaitForSeconds (0.5f);
			randomStars--;
			index++;
		}


		LevelStatusMsg.gameObject.SetActive (true);
		// The level index from Awake must be below MissionFailedMsg.Length.
		string msgMissionFailed = MissionFailedMsg [level];
		// Typewriter effect: one character every 0.02 s, so a 50-character message takes about a
		// second. The clip restarts only after the previous one ends.
		foreach (char letter in msgMissionFailed.ToCharArray ()) {
			LevelStatusMsg.text += letter;
			if (!LevelStatusTypeWrite.isPlaying) {
				LevelStatusTypeWrite.PlayOneShot (typeWriteAudio);
			}
			yield return new WaitForSeconds (0.02f);
		}

		yield return new WaitForSeconds (2f);

		showLoadingBar ("gameover");
	}

	public void LevelCompleted(){
		// The first completion writes "true", also when the key holds "NotSet". Any later
		// completion while it holds "true" also sets Level2_Completed.
		if (!PlayerPrefs.HasKey ("Level_Completed") || PlayerPrefs.GetString ("Level_Completed").Equals ("NotSet")) {
			PlayerPrefs.SetString ("Level_Completed", "true");
		} else {
			if (PlayerPrefs.GetString ("Level_Completed").Equals ("true")) {
				PlayerPrefs.SetString ("Level2_Completed", "true");
			}
		}
		StartCoroutine (OnGameUp ());

	}

	IEnumerator OnGameUp(){
		// isOver is set first so that Update and PlayerDead stop reacting while the sequence
		// plays.
		isOver = true;
		PlayerPrefs.SetString ("GameStatus", "GameUp");
		isGameStarted = false;
		LevelStatusText.gameObject.SetActive (false);
		LevelStatusMsg.gameObject.SetActive (false);

		Musics.Stop ();
		Musics.volume = 1F;
		Musics.PlayOneShot(LevelStatusAudios[0]);
		yield return new WaitForSeconds (1f);

		LevelAudio.PlayOneShot (LevelSound);

		MissionStatusPopUp.SetActive (true);
		LeanTween.move (MissionStatusPopUp.GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEase(LeanTweenType.easeInOutBack);

		yield return new WaitForSeconds (1f);

		LevelAudio.PlayOneShot (LevelSound);
		LevelStatusText.transform.localScale = Vector3.one * 2f;
		LevelStatusText.gameObject.SetActive (true);
		LevelStatusText.text = "Mission Complete";
		LeanTween.scale (LevelStatusText.gameObject, Vector3.one, 0.5f).setEase (LeanTweenType.easeOutBack);

		LevelStatusMsg.gameObject.SetActive (true);

		int randomStars = 0;
		int index = 0;
		while (randomStars > 0) {
			StarsActive [index].SetActive (true);
			LeanTween.move (StarsActive [index].GetComponent<RectTransform> (), Vector3.zero, 0.5f).setEase (LeanTweenType.easeInOutBack);
			LevelAudio.PlayOneShot (LevelSound);
			yield return new WaitForSeconds (0.5f);
			randomStars--;
			index++;
		}

		// Uses the same typewriter pattern as OnGameOver, with the completion message for this
		// level index.
		string msg = MissionCompleteMsg [level];
		foreach (char letter in msg.ToCharArray ()) {
			LevelStatusMsg.text += letter;
			if (!LevelStatusTypeWrite.isPlaying) {
				LevelStatusTypeWrite.PlayOneShot (typeWriteAudio);
			}
			yield return new WaitForSeconds (0.02f);
		}

		yield return new WaitForSeconds (2f);

		// Progress keys are written only after the message finishes. A Daily win also stores the
		// completion moment as a DateTime.ToBinary string and a remaining time of 24 × 3600 =
		// 86400 s.
		if (PlayerPrefs.GetString ("GPSeries").Equals ("Daily")) {
			GameConstants.setDailyMission ("Done");
			PlayerPrefs.SetString ("DailyMissionTime", DateTime.Now.ToBinary().ToString());
			PlayerPrefs.SetFloat ("DailyMissionRemainingTime", 24 * 3600f);
			// Each branch builds its keys from GPSeason + GPSeries, and _LevelComp advances only
			// when it is exactly one above _Level. For example, _Level 3 with _LevelComp 4 becomes
			// 5, while replaying _Level 2 with _LevelComp 4 changes nothing.
			if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") < 5) {
				if ((PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") -
					PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level")) == 1) {
					PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp", PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") + 1);
				}

			} else {
				// At or above the Daily level 5, _LevelComp is set to 2.
				PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp", 2);
			}
		}else if(PlayerPrefs.GetString("GPSeries").Equals("Support")){
			// Each completed Support mission adds one to Game_Contracts; this series caps the
			// level check at 20.
			GameConstants.setGameContracts();
			if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") < 20) {
				
				if ((PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") -
					PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level")) == 1) {
					PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp", PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") + 1);
				}

			}else{
				PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp", 2);
			}
		}else if(PlayerPrefs.GetString("GPSeries").Equals("Primary")){
			// Primary uses the same cap of 20 but does nothing once the level reaches it.
			if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") < 20) {
				if ((PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") -
					PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level")) == 1) {
					PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp", PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") + 1);
				}
			}
		}

		yield return new WaitForSeconds (2f);

		showLoadingBar ("gameup");
	}

	public void showLoadingBar(string gameStatus)
	{
		// Reached from pauseButtonsAction, which sets action to "replay" or "main" just before
		// this call.
		if (gameStatus.Equals ("paused")) {
			GameObject tempGO = Instantiate (LoadingObj);
			tempGO.name = "Loading...";
			if (action.Equals ("replay")) {
				// Time spent in this scene is added to the running "Timer" total on each exit
				// path.
				PlayerPrefs.SetFloat("Timer",PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
				tempGO.GetComponent<Loading> ().levelName (Application.loadedLevelName);
			} else if (action.Equals ("main")) {
				PlayerPrefs.SetFloat("Timer",PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
				tempGO.GetComponent<Loading> ().levelName ("MainMenu");
				PlayerPrefs.SetString ("GameStatus", "NONE");
			}

			// worldPositionStays false keeps the loading object's UI layout relative to the
			// canvas.
			tempGO.gameObject.transform.SetParent (CanvasObj.transform, false);
		}else if (gameStatus.Equals("gameover") || gameStatus.Equals("gameup")){
			action = gameStatus;
			PlayerPrefs.SetFloat("Timer",PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
			// Both endings load MainMenu directly, without the loading object.
			SceneManager.LoadScene("MainMenu");
		}
	}

	public void pauseButtonsAction(string type){
		if (PlayerPrefs.GetString ("Sounds").Equals ("True")) {
			// The click sound plays only when the Sounds setting is the string "True".
			GetComponent<AudioSource> ().PlayOneShot (click);
		}
		if (type.Equals ("replay")) {
			action = type;
			showLoadingBar ("paused");
		} else if (type.Equals ("main")) {
			action = type;
			showLoadingBar ("paused");
		}
	}
	/// <summary>
	/// Changes only the flag, not timeScale.
	/// </summary>
	public void setPauseStatus(bool status){
		isPause = status;
	}

	public bool getPauseStatus(){
		return isPause;
	}

	public void Hud(string name){
		if (name.Equals ("pause")) {
			if (PlayerPrefs.GetString ("Sounds").Equals ("True")) {
				GetComponent<AudioSource> ().PlayOneShot (click);
			}
			isPause = true;
			GameObject pauseMenuCanvas = Instantiate (pauseMenu);
			// With timeScale 0, Time.deltaTime is zero, so the countdown freezes even apart from
			// isPause.
			Time.timeScale = 0;
			pauseMenuCanvas.transform.SetParent (CanvasObj.transform, false);
			pauseMenuCanvas.name = "PauseMenu";
			// The ad calls are skipped when no AdsManager instance exists.
			if (AdsManager.Instance) {
				AdsManager.Instance.OnGamePause ();
				AdsManager.Instance.SetEvent ("pause panel");
			}
		} 
	}

}
