using UnityEngine;

/// <summary>
/// A hostage held until the mission is completed.
/// </summary>
public class HostageController : MonoBehaviour {

	public bool isReleased;

	public void ReleaseHostage () {
		isReleased = true;
	}
}
