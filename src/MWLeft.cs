/*
 * Forwards a call to the assigned Microwave's MWLeft method.
 */
using UnityEngine;
using UnityEngine.UI;

public class MWLeft : MonoBehaviour {
	public Microwave microwave;

	private void Start() {
		
	}

	private void Update() {

	}

	public void MWLeftState() {
		microwave.MWLeft ();
	}
}
