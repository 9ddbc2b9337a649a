using UnityEngine;

/// <summary>
/// The mission's controller; input reaches the player's input, whose input operates the weapon.
/// </summary>
public class GameController : MonoBehaviour {

	public static GameController Instance;
	public PlayerInput input;

	void Awake () {
		Instance = this;
	}
}
