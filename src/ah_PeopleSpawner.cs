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
	/// Waits Delay seconds, picks a point, then waits until the on-screen count is below the
	/// controller's maximum. It then spawns one NPC, and spawns again after SpawnDelay.
	/// </summary>
	IEnumerator Spawn(float Delay)
	{
		yield return new WaitForSeconds (Delay);
		int randomPoint=Random.Range(0,ItemToSpawn.SpwanPosition.Length);
		int randomObject=Random.Range(0,ItemToSpawn.SpawnObject.Length);
		// Rerolls until the point differs from the previous one. The first roll always passes
		// because LastSpawnPoint starts at -1.
		if (randomPoint == LastSpawnPoint) {
			while (randomPoint == LastSpawnPoint) {
				randomPoint=Random.Range(0,ItemToSpawn.SpwanPosition.Length);
				yield return new WaitForSeconds(0.2f);
			}
		}
		// Nothing yields between this check and the count's increment, so two spawners can't both
		// pass it for the last free place.
		while (ah_InGameController.Instance.totalSpawnerOnScreen >= ah_InGameController.Instance.MaximumPeopleSpawn) 
		{
			yield return new WaitForSeconds (0.5f);
		}
		LastSpawnPoint = randomPoint;
		NPCInstance=Instantiate (ItemToSpawn.SpawnObject [randomObject], ItemToSpawn.SpwanPosition[randomPoint].position, ItemToSpawn.SpwanPosition[randomPoint].rotation);
		NPCInstance.gameObject.SetActive (true);
		if (NPCInstance.GetComponent<MapMarker>()) {
			NPCInstance.GetComponent<MapMarker> ().enabled = true;
		} else {
			print ("Path area for people is not set");
		}
		// DisableSpawnedObjects lowers this count again. Reaching the maximum makes every spawner
		// wait.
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
		ah_InGameController.Instance.totalSpawnerOnScreen -= SpawnedObjects.Count;
		SpawnedObjects.Clear ();
	}

	public void EnableSpwaner()
	{
		StartCoroutine (Spawn (SpawnDelay));
	}
}
