using UnityEngine;

/// <summary>
/// The player's input; input is the weapon's.
/// </summary>
public class PlayerInput : MonoBehaviour {

	public WeaponInput input;
}
