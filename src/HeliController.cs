using UnityEngine;
using System.Collections;

public class HeliController : MonoBehaviour {

	public float VahicleStartTime;
	SWS.splineMove VahicleMove;
	public float Health=100;
	public GameObject VahicleRagdollType;
	void Start () 
	{
		VahicleMove = GetComponent<SWS.splineMove> ();
		StartCoroutine (SetInitialReferences ());
	}

	IEnumerator SetInitialReferences()
	{
		// The helicopter holds still for VahicleStartTime seconds before following its spline.
		yield return new WaitForSeconds (VahicleStartTime);
		VahicleMove.StartMove ();
	}

	public void ApplyDamage(float damage)
	{
		Health -= damage;
		// At zero or below, while still flying, it stops moving, spawns the wreck, reports one
		// target kill and removes itself; later hits before the removal do nothing.
		if (Health <= 0 && VahicleMove.enabled) {
			VahicleMove.Stop ();
			VahicleMove.enabled = false;
			Instantiate (VahicleRagdollType, transform.position, transform.rotation);
			ah_InGameController.Instance.PlayerKill ("Target",null);
			Destroy (gameObject);
		}
	}

	public void GameOverIsVahicleNotDestroyed()
	{
		ah_InGameController.Instance.MissionFailed ();
	}
}
