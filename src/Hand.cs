/*
 * Bare-hand melee: a left click while not paused plays the slap animation. PlaySlap, not called
 * within this class, sphere-casts from the camera, damages the first HitBox it finds and plays the
 * slap sound only when one was hit.
 */
using UnityEngine;
using System.Collections;

public class Hand : MonoBehaviour {

	public AudioClip slap;
	public AudioClip attack;
	GameObject player;
	GameObject mainCamera;
	GameObject gameScripts;
	public float damage;
	bool isHitted;
	// Use this for initialization
	void Start () {
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		player = GameObject.FindGameObjectWithTag ("Player");
		gameScripts = GameObject.FindGameObjectWithTag ("Scripts");
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Mouse0) && !gameScripts.GetComponent<Pause>().isPause)
            StartCoroutine (Slap ());
    }

	public void PlaySlap()
	{
        PeopleHit ();
        if (isHitted) 
		{
			GetComponent<AudioSource> ().PlayOneShot (slap, 0.5f);
			// Cleared after the sound so the next call only plays on a new hit.
			isHitted = false;
		}
	}
	public void PeopleHit()
	{
		RaycastHit slapHit;
		// The sphere has radius 0.5 and reaches 2 units ahead; only the first collider is hit, so
		// a HitBox behind a wall is not reached.
		if (Physics.SphereCast (mainCamera.transform.position, 0.5f, mainCamera.transform.TransformDirection (Vector3.forward) * 2, 
			out slapHit, 2)) {
			if (slapHit.transform.GetComponent<HitBox> ()) {
				// Melee damage comes from the damage field and is marked as not gunfire.
				slapHit.transform.GetComponent<HitBox> ().HitMe (damage, false, player);
				isHitted = true;
			}
		}
	}
	IEnumerator Slap()
	{
		GetComponent<Animator> ().SetBool ("isSlap", true);
		yield return null;
		GetComponent<Animator> ().SetBool ("isSlap", false);
	}
	public void PlayAttack()
	{
		GetComponent<AudioSource> ().PlayOneShot (attack, 1f);
	}
}
