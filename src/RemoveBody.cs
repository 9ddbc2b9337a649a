using UnityEngine;
  
public class RemoveBody : MonoBehaviour {
	private float startTime; 
	[HideInInspector]
	public float bodyStayTime = 15;
	[Tooltip ("Weapon item pickup that should be spawned after NPC dies (used for single capsule collider NPCs which instantiate ragdoll on death).")]
	public GameObject GunPickup;
	
	void Start () {
		startTime = Time.time;
	}

	void FixedUpdate () { 
		// Fires bodyStayTime seconds after spawn, which is 15 by default.
		if(startTime + bodyStayTime < Time.time) {
			if (GunPickup) {
				//If the dead NPC has a weapon to drop, spawn that weapon item pickup
				if (!GunPickup.GetComponent<BoxCollider> ())
				{ GunPickup.AddComponent<BoxCollider> (); }
				if (!GunPickup.GetComponent<Rigidbody> ())
				{ GunPickup.AddComponent<Rigidbody> (); }
				// Unparented so the pickup survives the body's Destroy. The collider and rigidbody
				// let it fall and be picked up.
				GunPickup.transform.parent=null;
			}
			// true includes inactive children. Arrows are detached and made physical before the
			// body is destroyed.
			ArrowObject[] children = gameObject.GetComponentsInChildren<ArrowObject>(true);			//Does the dead ninja have an arrow?
			foreach (ArrowObject child in children) {
				child.transform.parent = null;
				child.myRigidbody.isKinematic = false;
				child.myBoxCol.isTrigger = false;
				child.gameObject.tag = "Usable";
				child.falling = true;
			}
			Destroy(gameObject);
		}
	}
}
