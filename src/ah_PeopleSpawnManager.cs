/*
 * Gathers the active spawners at start so that DisableAll can clear all their NPCs together.
 */
using UnityEngine;

public class ah_PeopleSpawnManager : MonoBehaviour {

	public ah_PeopleSpawner[] AllSpawner;
	void Start () {
		AllSpawner=FindObjectsOfType<ah_PeopleSpawner>();
	}

	public void DisableAll()
	{
		foreach (var item in AllSpawner) {
			item.DisableSpawnedObjects ();
		}
	}
}
