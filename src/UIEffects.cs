using UnityEngine;

/// <summary>
/// Menu effects holder; the mission-selection screen keeps a reference to it.
/// </summary>
public class UIEffects : MonoBehaviour {

}
