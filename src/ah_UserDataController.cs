/*
 * Switches which melee weapon object is shown and tracks fight IDs for combos. Every weapon path
 * hides all weapons first. It then shows one weapon by index, or every weapon whose name matches a
 * picked-up item.
 */
using UnityEngine;

public class ah_UserDataController : MonoBehaviour {

	public GameObject[] Weapons;
	int comboId;
	int WeaponIndex;
	int previousId = -1;

	public void UnArmedMeleeFight()
	{
		DisableAllWeapons ();
	}

	public void MeleeWeaponFight(int weaponIndex)
	{
		DisableAllWeapons ();
		Weapons [weaponIndex].SetActive (true);

	}

	public void DisableAllWeapons()
	{
		foreach (var item in Weapons) {
			item.SetActive (false);		
		}
	}
	void Start () {
		ah_InGameController.Instance.userDataComponent = this;
	}

	public void ItemPickedUp(string itemName)
	{
		DisableAllWeapons ();
		foreach (var item in Weapons) {
			if (item.gameObject.name.Equals (itemName)) 
			{
				item.SetActive (true);
			}
		}

	}



	
	// Update is called once per frame
	void Update () {
		// for testing
		if (Input.GetKeyDown (KeyCode.L)) {
			SetIdToCombo ();
		}
	}

	public void SetThisFightID(int id)
	{
		// Only a change of fight ID hides the weapons, so a repeated ID does nothing.
		if (previousId != id) {
			UnArmedMeleeFight ();
			previousId = id;
		}
	}

	public void SetIdToCombo()
	{
		// The combo ID stays -1 until SetThisFightID has been called at least once.
		comboId = previousId;
	}

	public int GetComboID()
	{
		return comboId;
	}
}
