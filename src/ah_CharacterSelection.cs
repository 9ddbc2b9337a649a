using UnityEngine;

/// <summary>
/// Keeps the equipped player across scenes. A fresh install equips "Dylan Stone", unlocked.
/// </summary>
public class ah_CharacterSelection : MonoBehaviour {

	public static ah_CharacterSelection Instance;

	void Awake () {
		if (Instance && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		if (!PlayerPrefs.HasKey("EquipedPlayer")) {
			EquipPlayer("Dylan Stone");
			PlayerPrefs.SetString("Dylan StoneStatus", "Unlocked");
		}
	}

	public string GetEquipedPlayer () {
		return PlayerPrefs.GetString("EquipedPlayer");
	}

	public void EquipPlayer (string playerName) {
		PlayerPrefs.SetString("EquipedPlayer", playerName);
	}
}
