using UnityEngine;

/// <summary>
/// Weapon input: automatic shooting fires while the target is in the crosshair; off, the fire button
/// shoots, as on sniper levels.
/// </summary>
public class WeaponInput : MonoBehaviour {

	public bool autoShoot = true;

	public void WeaponOperateState (bool state) {
		autoShoot = state;
	}
}
