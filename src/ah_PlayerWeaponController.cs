/*
 * An empty component, with nothing done in Start or Update.
 */
using UnityEngine;

public class ah_PlayerWeaponController : MonoBehaviour 
{
	void Start () {
	}
	
	void Update () {
	
	}
}
