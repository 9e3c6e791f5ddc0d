/*
 * Each call flips the water jet between shown and hidden.
 */
using UnityEngine;

public class WaterTap : MonoBehaviour {

	public GameObject waterJet;

	public void WaterJetState(){
		waterJet.SetActive (!waterJet.activeSelf);
	}
}
