/*
 * A pickup that plays the reward sound and removes itself when an object tagged Player enters its
 * trigger.
 */
using UnityEngine;

public class ah_MoneyCollect : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag.Equals ("Player")) 
		{
			this.gameObject.SetActive (false);
			ah_InGameController.Instance.PlayRewardCollectSound ();
			Destroy (this.gameObject);
		}
	}
}
