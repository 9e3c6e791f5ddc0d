/*
 * Drinking from a beer: a left click while not paused plays the drink animation for one frame.
 * PlayBurp plays the burp, switches the player controller into drunk mode, turns on motion blur
 * and vignette on the camera, and 0.7 s later deals 30 to 40 damage through PlayerParams.
 */
using UnityEngine;
using System.Collections;

public class HandBeer : MonoBehaviour {
	GameObject gameScripts;
	GameObject mainCamera;
	GameObject player;
	public AudioClip drunk;
	public AudioClip beerBurp;
	// Use this for initialization
	void Start () {
		gameScripts = GameObject.FindGameObjectWithTag ("Scripts");
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		player = GameObject.FindGameObjectWithTag ("Player");
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Mouse0) && gameScripts.GetComponent<Pause> ().isPause == false) {
			StartCoroutine (Drunk ());
		}
	}
	public void PlayDrunk()
	{
		GetComponent<AudioSource> ().PlayOneShot (drunk, 1f);
    }
    IEnumerator Drunk()
	{
		GetComponent<Animator> ().SetBool ("isDrunk", true);
		yield return null;
		GetComponent<Animator> ().SetBool ("isDrunk", false);
	}
	IEnumerator Help()
	{
		GetComponent<Animator> ().SetBool ("isHelp", true);
		yield return null;
		GetComponent<Animator> ().SetBool ("isHelp", false);
	}
	public void PlayBurp()
	{
		StartCoroutine (StartPlayBurp ());
	}
	IEnumerator StartPlayBurp()
	{
		GetComponent<AudioSource> ().PlayOneShot (beerBurp, 1f);
		// Nothing in this class turns these effects off again.
		player.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController> ().StartDrunk ();
		mainCamera.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur> ().enabled = true;
		mainCamera.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration> ().enabled = true;
		yield return new WaitForSeconds (0.7f);
		// The damage is a random float from 30 to 40, using the hand's forward axis as the
		// direction.
		gameScripts.GetComponent<PlayerParams> ().Damage (Random.Range(30f,40f), transform.forward);
	}
}
