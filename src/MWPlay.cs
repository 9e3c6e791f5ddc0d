/*
 * Forwards a call to MWPlay on the assigned Microwave, which starts its countdown.
 */
using UnityStandardAssets.ImageEffects;
using UnityEngine;
using UnityEngine.UI;

public class MWPlay : MonoBehaviour {
	public Microwave microwave;

	private void Start() {

	}

	private void Update() {
		
	}

	public void MWPlayState() {
		microwave.MWPlay ();
	}
}
