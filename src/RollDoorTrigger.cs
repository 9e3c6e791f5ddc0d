/*
 * Tracks rigidbody objects inside this trigger, opens every listed RollDoor when one enters, and
 * closes them all once the list empties.
 */
using UnityEngine;
using System.Collections.Generic;

public class RollDoorTrigger : MonoBehaviour {

	public GameObject[] rollDoors;
	public List<GameObject> trigObjects = new List<GameObject>();

	void Start () {

	}

	void Update () {
	
	}

	void OnTriggerEnter(Collider other){

		if (other.gameObject.GetComponent<Rigidbody>()) {

			// The Contains check keeps each object listed once, so a single exit removes it.
			if (!trigObjects.Contains (other.gameObject))
				trigObjects.Add (other.gameObject);



			for (int i = 0; i < rollDoors.Length; i++)
				rollDoors [i].GetComponent<RollDoor> ().OpenDoor ();


		}

	}

	void OnTriggerExit(Collider other){

		if(trigObjects.Contains(other.gameObject))
			trigObjects.Remove(other.gameObject);

		if(trigObjects.Count==0)
			for (int i = 0; i < rollDoors.Length; i++)
				rollDoors [i].GetComponent<RollDoor> ().CloseDoor ();
	}
}
