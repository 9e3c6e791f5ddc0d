/*
 * Keeps the town populated: every half second, if fewer than maxPeople objects carry the People
 * tag, it spawns one civilian of type 1 or 2 at a node that is more than 50 and less than 100
 * units from the player. SpawnPeople is also called with type 3 to place cops, and it walks the
 * node list with a cursor k that is kept between calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

public class PeopleSpawner : MonoBehaviour {

	public int maxPeople = 10;
	public GameObject[] people;
	public GameObject cop;
	private GameObject[] nodes;
	private GameObject player;
	/// <summary>
	/// Cursor into nodes where the next SpawnPeople search resumes.
	/// </summary>
	int k = 0;
	private bool isSpawnTimer = false;
	
	void Start () {
		
		nodes = GameObject.FindGameObjectsWithTag("PeopleNode");
		player = GameObject.FindGameObjectWithTag("Player");
		
	}
	
	void Update () {

		if (!isSpawnTimer) {
			isSpawnTimer = true;
			GameObject[] allPeoples = GameObject.FindGameObjectsWithTag("People");
			if (allPeoples.Length < maxPeople) {
				// Integer Range(1, 3) gives type 1 or 2, never a cop.
				SpawnPeople(UnityEngine.Random.Range(1, 3), 50);
			}
			StartCoroutine(SpawnTimer());
			Debug.Log(allPeoples.Length);
		}

	}

	public void SpawnPeople (int type, float distance) {

		// Scans from k for the first node in range, spawns there and stops. With 5 nodes and k at
		// 3, if nodes 3 and 4 fail, k reaches 5, wraps to 0 and nothing spawns on that call.
		while ( k < nodes.Length ) {

			if (Vector3.Distance(nodes[k].transform.position, player.transform.position) > distance && Vector3.Distance(nodes[k].transform.position, player.transform.position) < 100) {

				if (type == 1 || type == 2) {
					GameObject peopX = Instantiate(people[UnityEngine.Random.Range(0, people.Length)], nodes[k].transform.position, transform.rotation);
					peopX.GetComponent<People>().peopleType = type;
				}

				if (type == 3) {
					GameObject peopX = Instantiate(cop, nodes[k].transform.position, transform.rotation);
					peopX.GetComponent<People>().peopleType = type;
				}
				k++;

				break;
			}

			k++;

		}

		if ( k == nodes.Length ) {
			k = 0;
		}

	}

	private void MixArray (GameObject[] array) {

		// Swaps each slot with a random slot, shuffling the array in place.
		for (int j = 0; j < array.Length; j++) {

			int r = UnityEngine.Random.Range(0, array.Length);
			GameObject buffer = array[j];
			array[j] = array[r];
			array[r] = buffer;

		}

	}

	IEnumerator SpawnTimer () {

		yield return new WaitForSeconds(0.5f);
		isSpawnTimer = false;

	}

	public void NewPeople () {

	}

}
