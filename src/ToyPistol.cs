/*
 * On a left click while not paused, plays a shot sound and calls BurpReaction on every
 * People-tagged object within 10 units of the player, then blocks further shots for 0.8 seconds
 * through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class ToyPistol : MonoBehaviour {

	private GameObject player;
	public AudioClip toyShot;
	private GameObject gameScripts;
	private bool isShotTimer;

	void Start () {
	
		player = GameObject.FindGameObjectWithTag ("Player");
		gameScripts = GameObject.FindGameObjectWithTag ("Scripts");

	}

	void OnEnable(){
	
		// Reset here because deactivating the object stops its coroutines, which would otherwise
		// leave the flag stuck at true.
		isShotTimer = false;
	
	}

	void Update () {

		if (Input.GetKeyDown (KeyCode.Mouse0) && !gameScripts.GetComponent<Pause> ().isPause && !isShotTimer) {

		
			isShotTimer = true;
			GetComponent<AudioSource> ().PlayOneShot (toyShot, 1.0f);
			StartCoroutine (ToyShotTimer ());

			GameObject[] enemys = GameObject.FindGameObjectsWithTag ("People");
			for (int i = 0; i < enemys.Length; i++) {
				if (Vector3.Distance (enemys [i].transform.position, player.transform.position) < 10)
					enemys [i].GetComponent<People> ().BurpReaction (player);
			}
			

		}
	
	}

	private IEnumerator ToyShotTimer(){
		yield return new WaitForSeconds (0.8f);
		isShotTimer = false;
	}
}
