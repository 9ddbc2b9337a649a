using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ah_PeopleSpawner : MonoBehaviour {

	[System.Serializable]
	public class Spawner
	{
		public GameObject[] SpawnObject;
		public Transform[] SpwanPosition;
	}
	public int firstSpawn;
	public int SpawnDelay;	
	public Spawner ItemToSpawn;
	int LastSpawnPoint=-1;
	bool isSpawned;
	GameObject NPCInstance;
	List<GameObject> SpawnedObjects = new List<GameObject>();
	// Use this for initialization
	void Start () 
	{
		StartCoroutine (Spawn (firstSpawn));
	}

	/// <summary>
	/// Waits Delay seconds, then until the on-screen count is below the controller's maximum. It
	/// then spawns one NPC, and spawns again after SpawnDelay.
	/// </summary>
	IEnumerator Spawn(float Delay)
	{
		yield return new WaitForSeconds (Delay);
		while (ah_InGameController.Instance.totalSpawnerOnScreen >= ah_InGameController.Instance.MaximumPeopleSpawn) 
		{
			yield return new WaitForSeconds (0.5f);
		}
		int randomPoint=(int)Random.Range(0,ItemToSpawn.SpwanPosition.Length);
		int randomObject=(int)Random.Range(0,ItemToSpawn.SpawnObject.Length);
		// Rerolls until the point differs from the previous one. The first roll always passes
		// because LastSpawnPoint starts at -1.
		if (randomPoint == LastSpawnPoint) {
			while (randomPoint == LastSpawnPoint) {
				randomPoint=(int)Random.Range(0,ItemToSpawn.SpwanPosition.Length);
				yield return new WaitForSeconds(0.2f);
			}
		}
		LastSpawnPoint = randomPoint;
		NPCInstance=Instantiate (ItemToSpawn.SpawnObject [randomObject], ItemToSpawn.SpwanPosition[randomPoint].position, ItemToSpawn.SpwanPosition[randomPoint].rotation)as GameObject;
		NPCInstance.gameObject.SetActive (true);
		if (NPCInstance.GetComponent<MapMarker>()) {
			NPCInstance.GetComponent<MapMarker> ().enabled = true;
		} else {
			print ("Path area for people is not set");
		}
		// Nothing here lowers this count. Reaching the maximum makes every spawner wait.
		ah_InGameController.Instance.totalSpawnerOnScreen++;
		SpawnedObjects.Add (NPCInstance);
		StartCoroutine (Spawn (SpawnDelay));
	}

	public void DisableSpawnedObjects()
	{
		StopAllCoroutines ();
		foreach (GameObject item in SpawnedObjects) {
			item.SetActive (false);
		}
	}

	public void EnableSpwaner()
	{
		StartCoroutine (Spawn (SpawnDelay));
	}
}
