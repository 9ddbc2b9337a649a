/*
 * Walks the player to a fixed point with a NavMeshAgent while mouse look is off, then gives
 * control back on arrival. The Y key starts this walk and the U key cancels it.
 */
using UnityEngine;
using UnityEngine.AI;
public class ah_PlayerMover : MonoBehaviour {
	public GameObject PlayerDestPoint;
	NavMeshAgent PlayerAgent;
	bool isPlayerMoving;

	/// <summary>
	/// Arrival counts only after remainingDistance has first gone above 0.5. This way a distance
	/// that still reads zero right after SetDestination does not end the walk at once.
	/// </summary>
	bool isPlayerdest=true;
	// Use this for initialization
	void Start () {
		PlayerAgent = GetComponent<NavMeshAgent> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if (Input.GetKeyDown (KeyCode.Y)) {
			SetPlayerToDestPoints ();
		}
		if (Input.GetKeyDown (KeyCode.U)) {
			RestorePlayer ();
		}
		if (isPlayerMoving) {
			if (PlayerAgent.remainingDistance > 0.5) {
				isPlayerdest = false;
			} else {
				if (!isPlayerdest) {
					isPlayerMoving = false;
					PlayerAgent.Stop ();
					RestorePlayer ();

				}
			}
		}
	}
	public void SetPlayerToDestPoints()
	{
		PlayerInputs (false);
		PlayerAgent.enabled=true;
		PlayerAgent.SetDestination (PlayerDestPoint.transform.position);
		PlayerAgent.Resume ();
		isPlayerMoving = true;
		isPlayerdest = true;
	}

	public void RestorePlayer()
	{
		PlayerInputs (true);
		// Turning the agent off stops its movement and leaves the transform to other controls.
		PlayerAgent.enabled=false;
		isPlayerMoving = false;
	}

	void PlayerInputs(bool inputs)
	{
		GetComponentInChildren<MouseLooking> (true).enabled = inputs;
	}
}
