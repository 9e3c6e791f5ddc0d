/*
 * Forwards a call to MWRight on the assigned Microwave, which adds time while idle.
 */
using UnityStandardAssets.ImageEffects;
using UnityEngine;
using UnityEngine.UI;

public class MWRight : MonoBehaviour {
	public Microwave microwave;

	private void Start() {

	}

	private void Update() {
		
	}

	public void MWRightState() {
		microwave.MWRight ();
	}
}
