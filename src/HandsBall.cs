/*
 * Handles a held toy the player can drop. A left click with toys left and no pause plays the drop
 * animation, and DropToy spawns newToy at the hand, hides the held model and lowers the count.
 * RendererOn and OnEnable show the held model again. When the count reaches zero the Animator is
 * reset and the WEAPON_GRENADE entry is removed from Weapons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HandsBall : MonoBehaviour {

	GameObject mainCamera;
	GameObject gameScripts;
	public GameObject handsToy;
	public GameObject newToy;
	public int ballCount = 1;
	public Text ammoText;
	// Use this for initialization
	void Start () {
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		gameScripts = GameObject.FindGameObjectWithTag ("Scripts");
	}

	void FixedUpdate()
	{
		// Shows the remaining count, including 0 just before the weapon is removed.
		ammoText.text = ballCount.ToString ();
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Mouse0) && ballCount > 0 && gameScripts.GetComponent<Pause> ().isPause == false) {
			StartCoroutine (DropToyAnim ());
		}
	}

	IEnumerator DropToyAnim()
	{
		GetComponent<Animator> ().SetBool ("isDrop", true);
		yield return null;
		GetComponent<Animator> ().SetBool ("isDrop", false);
	}

	void DropToy()
	{
		// The new toy faces where the camera looks.
		Instantiate (newToy, new Vector3 (transform.position.x, transform.position.y, transform.position.z), mainCamera.transform.rotation);
		handsToy.GetComponent<Renderer> ().enabled = false;
		ballCount--;
		// Uses <= 0 so the removal runs even if the count has gone below zero.
		if (ballCount <= 0) {
			StartCoroutine (RemoveMe ());
		}
	}
	void RendererOn()
	{
		handsToy.GetComponent<Renderer> ().enabled = true;
	}
	void OnEnable()
	{
		handsToy.GetComponent<Renderer> ().enabled = true;
	}
	IEnumerator RemoveMe()
	{
		// The Animator is rebound and reset, then one frame passes before the weapon is removed.
		GetComponent<Animator> ().Rebind ();
		GetComponent<Animator> ().SetTrigger ("Reset");
		yield return null;
		gameScripts.GetComponent<Weapons> ().RemoveWeapon (Global.WEAPON_GRENADE);
	}
}
