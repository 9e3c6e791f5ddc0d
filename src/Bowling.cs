/*
 * Records each pin's start position and rotation once in Start. PinsReset puts every pin back and
 * zeroes its Rigidbody's velocity and spin, so each pin needs a Rigidbody.
 */
using UnityEngine;

public class Bowling : MonoBehaviour {

	public GameObject[] pins;
	private Vector3[] pinsPos;
	private Quaternion[] pinsRot;

	void Start () {
		pinsPos = new Vector3[pins.Length];
		pinsRot = new Quaternion[pins.Length];
		for (int i = 0; i < pins.Length; i++) {
			pinsPos [i] = pins [i].transform.position;
			pinsRot [i] = pins [i].transform.rotation;
		}
	}

	// Puts the pins back where they stood at the start, at rest.
	public void PinsReset(){
		for (int i = 0; i < pins.Length; i++) {
			pins [i].transform.position = pinsPos [i];
			pins [i].transform.rotation = pinsRot [i];
			pins [i].GetComponent<Rigidbody> ().velocity = Vector3.zero;
			pins [i].GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
		}
	}
}
