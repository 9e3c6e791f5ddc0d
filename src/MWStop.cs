/*
 * Forwards a call to MWStop on the assigned Microwave, which pauses or clears its timer.
 */
using UnityStandardAssets.ImageEffects;
using UnityEngine;
using UnityEngine.UI;

public class MWStop : MonoBehaviour {
	public Microwave microwave;

	private void Start() {

	}

	private void Update() {
		
	}

	public void MWStopState() {
		microwave.MWStop ();
	}
}
