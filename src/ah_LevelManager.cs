/*
 * Sets up one level from a serialized table picked by a saved level number, then counts kills to
 * drive enemy waves and mission completion. Awake reads the level number and places the player and
 * shield, so it must run before Start, which resets the counters, hides every level and wave,
 * shows the first wave, registers with ah_InGameController and shows a tutorial or a starter
 * popup. ContinueBtn then activates the level and equips its default guns. UpdateKill takes
 * "Target" and "Innocent" kills, moves to the next wave through StartNextStep, and ends the level
 * through the gems popup or MissionComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ah_LevelManager : MonoBehaviour {

public static ah_LevelManager instance;

public bool isToActiveThis;
public int currentLevel;	 
public List<GameObject> AllCitizen;
public Material[] allMaterialPlayers;
public Renderer[] PlayerMat;
	

void Awake()
{
	// Only the first instance is kept, and a later one never replaces it.
	if (instance == null) 
	{
		instance = this;
	}
	// The stored number is 1-based, so a saved 3 selects TotalLevel[2]. The key must hold at least
	// 1, because a missing key reads as 0 and gives index -1.
	currentLevel = PlayerPrefs.GetInt(PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") - 1;
	Player.transform.position = TotalLevel [currentLevel].PlayerPos.position;
	Player.transform.localRotation = TotalLevel [currentLevel].PlayerPos.localRotation;
	Shield.transform.position = TotalLevel [currentLevel].shieldPos.position;
	Shield.transform.localRotation = TotalLevel [currentLevel].shieldPos.localRotation;

}

/// <summary>
/// Holds one level's settings. EnemyAlertInWaveNo is indexed by wave number and must be at least as
/// long as EnemyWave. Objects is indexed the same way when isObjectsToEnable is set.
/// </summary>
[System.Serializable]
public class LevelData
{
	public string LevelName = string.Empty;
	public int[] defaultGunsIndex;
	public bool isTargetToKill,isDestToReached;
	public bool isInnocentToKill;
	public bool isSniperLevel;
	public int RequiredInnocentKill;	
	public int MaxInnocentOnScreen;
	public GameObject Level;
	public GameObject nextWeapon;
	public ParticleSystem gems;
	public Transform PlayerPos;
	public Transform HealthPoint;
	public Transform shieldPos;
	public Transform nextWeaponPos;
	public Transform gemsPos;
	public GameObject[] EnemyWave;
	public int[] EnemyAlertInWaveNo;
	public bool isObjectsToEnable;
	public GameObject[] Objects;
	public GameObject[] HostagesToRescue;
}
	public LevelData[] TotalLevel;

	void Start()
	{
		// initilize the level data
		SetInitialReference ();

		// assigned the single instance variable 
		ah_InGameController.Instance.levelManager = this;
		ah_InGameController.Instance.LevelNo = currentLevel;
		// if we didn't watch the tutorial just once before
		if (PlayerPrefs.GetString ("TutorialShown", "false") == "false") {
			//TUTORIAL SHOW
			UIController.Instance.ShowTurorial ();
			StartCoroutine (tutorialGuide ());
		} else {
			StartCoroutine(ah_InGameController.Instance.ShowStarterPopUp());
		}

	}

	public GameObject Player;
	public GameObject GemsCollectPopUp;
	public ParticleSystem Shield;

	public void ContinueBtn()
	{

		if (MapCanvasController.Instance) 
		{
			MapCanvasController.Instance.playerTransform = Player.transform;
		}
		ah_InGameController.Instance.levelStarted = true;
		SetupLevelScene ();
	}


	[HideInInspector]
	public GameObject Companions;
	private void LoadSelectedPlayer ()
	{
		string playerName = "Dylan Stone";
		if (ah_CharacterSelection.Instance != null) 
		{
			playerName = ah_CharacterSelection.Instance.GetEquipedPlayer ();
		}
	}



	[Header(" ====For Debugging Only=====")]
	public int totalTarget=0;
	public int WaveNo=0;
	public int totalWave=0;
	public int TotalTargetForCurrentWave = 0;
	public int TotalTargetWaveKilled = 0;
	public int totalTargetKilled=0;

	public Text totalTargetLeftText;

	public int totalTargetLeft=0;
	public int totalInnocentKilled=0;

	[Header("====Insert ====")]
	public GameObject[] tutorialObjects;
	public Image[] tutorialIndicators;

	/// <summary>
	/// After half a second it empties every indicator and shows the tutorial objects. It then fills
	/// the indicators one after another, with two seconds between them, and hides the objects four
	/// seconds after the last one.
	/// </summary>
	IEnumerator tutorialGuide()
	{
		yield return new WaitForSeconds (0.5f);
		foreach (Image item in tutorialIndicators) {
			item.fillAmount = 0;
			if (item.gameObject.transform.childCount > 0) {
				item.gameObject.transform.GetChild (0).gameObject.SetActive (false);	
			}
		}
		foreach (var item in tutorialObjects) {
			item.SetActive (true);
		}
		foreach (Image item in tutorialIndicators) {
			if (item.gameObject.transform.childCount > 0) {
				item.gameObject.transform.GetChild (0).gameObject.SetActive (true);	
			}
			// Lerp toward 1 never quite reaches 1, so the loop stops at 0.9 and snaps to full. At
			// 60 fps each frame closes about 3.3% of the gap, so going from 0 to 0.9 takes about
			// 69 frames, roughly 1.15 seconds.
			while (item.fillAmount < 0.9) {
				item.fillAmount = Mathf.Lerp (item.fillAmount, 1, Time.deltaTime * 2);
				yield return null;
			}
			item.fillAmount = 1;
			yield return new WaitForSeconds (2f);			
		}

		yield return new WaitForSeconds (4);
		foreach (var item in tutorialObjects) {
			item.SetActive (false);
		}

	}

	/// <summary>
	/// The One Time Initialization necessary for the level Control
	/// </summary>
	void SetInitialReference()
	{
		totalTargetKilled = 0;
		totalWave = 0;
		totalTarget = 0;
		WaveNo = 0;
		totalInnocentKilled = 0;

		//disable all the level if inactive
		foreach (var item in TotalLevel) {
			// The current level is hidden too, and stays hidden until SetupLevelScene turns it on.
			item.Level.SetActive (false);
		}


		// All wave objects start hidden but the first wave's, and are revealed one per wave in
		// StartNextStep.
		if (TotalLevel [currentLevel].isObjectsToEnable) {
			foreach (var item in TotalLevel[currentLevel].Objects) {
				item.SetActive (false);
			}
			// This needs Objects to have at least one entry, since WaveNo is 0 here.
			TotalLevel[currentLevel].Objects[WaveNo].SetActive (true);
		}
		// set the initial refernce of enemyWave
		if (TotalLevel [currentLevel].EnemyWave != null && TotalLevel [currentLevel].EnemyWave.Length > 0) {
			foreach (var item in TotalLevel[currentLevel].EnemyWave) {
				item.SetActive (false);
				totalWave++;
			}
			for (int i = 0; i < TotalLevel[currentLevel].EnemyWave.Length; i++) {
				// Each child of a wave parent counts as one target. Waves with 3, 4 and 2 children
				// give totalTarget 9, and the first wave's count is 3.
				totalTarget+=TotalLevel[currentLevel].EnemyWave[i].transform.childCount;
			}
			TotalTargetForCurrentWave = TotalLevel [currentLevel].EnemyWave [WaveNo].transform.childCount;
			TotalLevel[currentLevel].EnemyWave[WaveNo].SetActive (true);
			StartCoroutine (IsToAlertEnemy (TotalLevel [currentLevel].EnemyWave [WaveNo], currentLevel, WaveNo));
		}

		totalTargetLeft = totalTarget;
		if (TotalLevel [currentLevel].isInnocentToKill) {
			// For example, 9 targets plus a RequiredInnocentKill of 5 shows 14 left.
			totalTargetLeft += TotalLevel [currentLevel].RequiredInnocentKill;
		}
		totalTargetLeftText.text = "Total Target "+ totalTargetLeft;

		LoadSelectedPlayer ();
	}

	/// <summary>
	/// After two seconds, a nonzero entry for this wave alerts every active TerroristController
	/// under the wave's parent object.
	/// </summary>
	IEnumerator IsToAlertEnemy(GameObject EnemiesParentObject,int levelNo,int waveNo)
	{	
		yield return new WaitForSeconds (2f);
		int AlertCheck = TotalLevel [levelNo].EnemyAlertInWaveNo [waveNo];
		if(AlertCheck!=0){
			TerroristController[] AlertController = EnemiesParentObject.GetComponentsInChildren<TerroristController> ();
			foreach (TerroristController item in AlertController) {
				item.getAlert();
			}
		}
	}

	public WeaponBehavior[] playerWeapons; 
	/// <summary>
	/// Setups the level scene.
	/// </summary>
	void SetupLevelScene()
	{
		// Level index 14 checks the saved gem count. Fewer than 12 gems shows the gems popup,
		// freezes time and sets weapon damage to 20, while 12 or more sets damage to 100.
		if (currentLevel == 14) {
			if (PlayerPrefs.GetInt("Gems") < 12) {
				UIController.Instance.GemsIndicatorPopUp.SetActive (true);
				Time.timeScale = 0;
				WeaponBehavior.instance.damage = 20;

			}
			if (PlayerPrefs.GetInt("Gems") >= 12)
			{
				WeaponBehavior.instance.damage = 100;
			}
		}
		//enable the level and load the instance for level
		TotalLevel [currentLevel].Level.SetActive (true);
		// Sniper levels turn off normal weapon operation in the input controller.
		if (TotalLevel [currentLevel].isSniperLevel) {
			GameController.Instance.input.input.WeaponOperateState (false);
		}
		if (ah_InGameController.Instance != null) {
			ah_InGameController.Instance.MaximumPeopleSpawn = TotalLevel [currentLevel].MaxInnocentOnScreen;
		} else {
			// This falls back to a scene search when the singleton isn't set yet.
			GameObject.FindObjectOfType<ah_InGameController> ().MaximumPeopleSpawn = TotalLevel [currentLevel].MaxInnocentOnScreen;
		}
		// Every listed index is marked as owned, and the first entry is equipped. With
		// defaultGunsIndex {2,5}, weapons 2 and 5 are owned, SelectWeapon gets 3, and the ammo
		// display reads playerWeapons[2]. The array needs at least one entry.
		for (int i = 0; i < TotalLevel [currentLevel].defaultGunsIndex.Length; i++) {
			playerWeapons [TotalLevel [currentLevel].defaultGunsIndex [i]].haveWeapon = true;
		}
		StartCoroutine (GameObject.FindObjectOfType<PlayerWeapons> ().SelectWeapon(TotalLevel [currentLevel].defaultGunsIndex[0]+1,false,false));
		UIController.Instance.updateAmmoInfo (playerWeapons [TotalLevel [currentLevel].defaultGunsIndex [0]].bulletsLeft, playerWeapons [TotalLevel [currentLevel].defaultGunsIndex [0]].bulletsToReload);

	}


	public void StartNextStep()
	{
		// Once WaveNo passes the last wave, the call only raises the counter.
		WaveNo++;
		if (WaveNo < totalWave) {
			TotalTargetWaveKilled = 0;
			TotalTargetForCurrentWave = TotalLevel [currentLevel].EnemyWave [WaveNo].transform.childCount;
			TotalLevel[currentLevel].EnemyWave[WaveNo].SetActive (true);
			StartCoroutine (IsToAlertEnemy (TotalLevel [currentLevel].EnemyWave [WaveNo], currentLevel, WaveNo));

			if (TotalLevel [currentLevel].isObjectsToEnable) {
				TotalLevel[currentLevel].Objects[WaveNo].SetActive (true);
				// A wave object with EnableWeapon is told which wave number revealed it.
				if (TotalLevel [currentLevel].Objects [WaveNo].transform.GetComponent<EnableWeapon> ()) {
					TotalLevel [currentLevel].Objects [WaveNo].transform.GetComponent<EnableWeapon> ().EnableObject (WaveNo);
				}
			}
		} 
	}

	public void UpdateKill(string typeofKill)
	{
		if (typeofKill.Equals ("Target")) {
			totalTargetKilled++;
			TotalTargetWaveKilled++;
			totalTargetLeft--;
			totalTargetLeftText.text = "Total Targets "+ totalTargetLeft;
			// The final target kill lands here instead of in StartNextStep. On plain levels it
			// spawns the next weapon and gems and opens the popup, whose okbtn completes the
			// mission. On innocent levels it completes the mission only if the innocent quota is
			// already met.
			if (totalTargetKilled >= totalTarget) {
				if (!TotalLevel [currentLevel].isInnocentToKill) {
					Instantiate(TotalLevel [currentLevel].nextWeapon, TotalLevel [currentLevel].nextWeaponPos.position, Quaternion.identity);
					Instantiate (TotalLevel [currentLevel].gems, TotalLevel[currentLevel].gemsPos.position, Quaternion.identity);
					GemsCollectPopUp.SetActive (true);
				} else {
					if (totalInnocentKilled >= TotalLevel [currentLevel].RequiredInnocentKill) {
						//Mission completed
						ah_InGameController.Instance.MissionComplete ();
					}
				}
			} else {
				// This is the same as reaching the wave's count, so a wave of 4 advances on its
				// 4th kill.
				if (TotalTargetWaveKilled > TotalTargetForCurrentWave - 1) {
					StartNextStep ();
				}
			}
		} else {
			if (typeofKill.Equals ("Innocent")) {
				// Innocent kills count only on levels that require them, and only up to
				// RequiredInnocentKill. After that, each further innocent kill just rechecks
				// whether every target is down.
				if (TotalLevel [currentLevel].isInnocentToKill) {
					if (totalInnocentKilled < TotalLevel [currentLevel].RequiredInnocentKill) {
						totalInnocentKilled++;
						totalTargetLeft--;
						totalTargetLeftText.text = "Total Target "+ totalTargetLeft;
						if (totalInnocentKilled == TotalLevel [currentLevel].RequiredInnocentKill
						            && totalTargetKilled >= totalTarget) {
							
							//Mission Complete True
							ah_InGameController.Instance.MissionComplete ();
						}
					} else {
						if (totalTargetKilled >= totalTarget) {
							
							//Mission Complete True
							ah_InGameController.Instance.MissionComplete ();
						}
					}
				}
			}
		}
	}
	public void okbtn()
	{
		GemsCollectPopUp.SetActive (false);
		// Adds one gem to the saved total before the mission completes.
		PlayerPrefs.SetInt ("Gems", PlayerPrefs.GetInt ("Gems") + 1);
		ah_InGameController.Instance.MissionComplete ();
	}
}
