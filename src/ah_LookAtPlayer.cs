/*
 * Caches the player transform from ah_InGameController when it starts.
 */
using UnityEngine;

public class ah_LookAtPlayer : MonoBehaviour {

	public Transform PlayerTransform;
	void Start () {
		PlayerTransform = ah_InGameController.Instance.PlayerTransform;
	}
}
