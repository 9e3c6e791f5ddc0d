/*
 * Tracks the player going in and out of a house trigger. Entering lowers the day audio and reports
 * to PlayerParams. Leaving reports too, and if PlayerParams then reports the player outside, the
 * volume goes back up and a voice line plays 1 to 3 seconds later.
 */
using UnityEngine;
using System.Collections;
using System;

public class HouseTrigger : MonoBehaviour {

	GameObject gameScripts;
	public AudioClip watADay;
	public AudioSource dayAudio;
	bool isVoiceTimer;
	// Use this for initialization
	void Start () {
		gameScripts = GameObject.FindGameObjectWithTag ("Scripts");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player") {
			dayAudio.volume = 0.1f;
			gameScripts.GetComponent<PlayerParams> ().UpdateHouseTriggers (true);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player") {
			gameScripts.GetComponent<PlayerParams> ().UpdateHouseTriggers (false);
			// Asked after reporting the exit, so the answer already counts this trigger as left.
			if (gameScripts.GetComponent<PlayerParams> ().GetInHouse () == false) {
				dayAudio.volume = 0.3f;
				// Blocks another voice line until 50 s after the last one played.
				if (!isVoiceTimer) {
					isVoiceTimer = true;
					StartCoroutine (VoiceTimer ());
				}
			}
		}
	}

	IEnumerator VoiceTimer()
	{
		yield return new WaitForSeconds (UnityEngine.Random.Range (1f, 3f));
		dayAudio.PlayOneShot (watADay, 3);
		yield return new WaitForSeconds (50f);
		isVoiceTimer = false;
	}
}
