using UnityEngine;

/// <summary>
/// An enemy; once alerted it goes after the player.
/// </summary>
public class TerroristController : MonoBehaviour {

	public bool isAlerted;

	public void getAlert () {
		isAlerted = true;
	}
}
