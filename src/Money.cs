/*
 * Adds a random sum of 2 to 19 to the player's money and then destroys this object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Money : MonoBehaviour {

	GameObject scripts;

	private void Start() {
		scripts = GameObject.FindGameObjectWithTag("Scripts");
	}

	private void Update() {
				
	}

	public void MoneyState() {
		// The integer Range excludes its upper bound, so 20 is never given.
		scripts.GetComponent <PlayerParams>().GetMoney (UnityEngine.Random.Range (2, 20));
		Destroy (gameObject);
	}
}
