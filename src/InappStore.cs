using UnityEngine;

/// <summary>
/// The in-app store menu: shows one pack panel ("GoldPacks", "CashPacks") at a time.
/// </summary>
public class InappStore : MonoBehaviour {

	public GameObject[] Packs;

	public void showPack (string name) {
		foreach (GameObject pack in Packs) {
			pack.SetActive(pack.name.Equals(name));
		}
	}
}
