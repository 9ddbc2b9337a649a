using UnityEngine;

public class EnemyTrigger : MonoBehaviour {
	bool isEnemyTrigger;
	
	// Use this for initialization
	void Start () {
		
		// Name must match SetInitialReferences exactly; the collider turns on two seconds later.
		Invoke( "SetInitialReferences", 2.0f );
		
	}
	
	
	void SetInitialReferences(){
		
		// set this collider active to start trigger 
		GetComponent<SphereCollider>().enabled = true;
	}
	
	void OnTriggerEnter(Collider other) {
		// enemy has trigger the player
		if (!isEnemyTrigger && other.gameObject.tag.Equals("Player")) {
			// Set first so later entries never alert again.
			isEnemyTrigger = true;
			gameObject.GetComponentInParent<TerroristController>().getAlert();
		}
	}
}
