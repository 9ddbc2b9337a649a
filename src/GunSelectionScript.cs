using UnityEngine;

/// <summary>
/// The gun-selection button raises GunSelectionClicked, which starts the mission countdown.
/// </summary>
public class GunSelectionScript : MonoBehaviour {

	public delegate void GunSelection ();
	public event GunSelection GunSelectionClicked;

	public void GunSelectionBtnClicked () {
		if (GunSelectionClicked != null) {
			GunSelectionClicked();
		}
	}
}
