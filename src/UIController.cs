using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The mission scene's panels: tutorial, mission completed, the gems indicator, and the ammo text.
/// </summary>
public class UIController : MonoBehaviour {

	public static UIController Instance;
	public GameObject GemsIndicatorPopUp;
	public GameObject MissionCompletedPanel;
	public GameObject TutorialPanel;
	public Text AmmoText;

	void Awake () {
		Instance = this;
	}

	public void ShowMissionCompleted () {
		MissionCompletedPanel.SetActive(true);
	}

	/// <summary>
	/// Saves "TutorialShown", so ah_LevelManager shows the tutorial only once.
	/// </summary>
	public void ShowTurorial () {
		TutorialPanel.SetActive(true);
		PlayerPrefs.SetString("TutorialShown", "true");
	}

	public void updateAmmoInfo (int bulletsLeft, int bulletsToReload) {
		AmmoText.text = bulletsLeft + "/" + bulletsToReload;
	}
}
