/*
 * Each TVState call toggles a movie texture and its audio, and the set switches itself off once
 * the tagged Player is more than 10 units away.
 */
using UnityEngine;

public class TVSet : MonoBehaviour {

	private GameObject player;
	public Renderer renderer;
	public MovieTexture movTexture;
	private AudioSource audio;

	private bool isOn = false;

	void Start () {
	
		player = GameObject.FindGameObjectWithTag ("Player");
		audio = GetComponent<AudioSource> ();
		audio.clip = movTexture.audioClip;
		movTexture.loop = true;
		// Cleared so the screen shows no picture until first switched on.
		renderer.material.mainTexture = null;

	}

	void Update () {
	
		if (isOn && Vector3.Distance (gameObject.transform.position, player.transform.position) > 10)
			TVState ();

	}
	public void TVState(){
	
		if (!isOn) {
			
			isOn = true;
			renderer.material.mainTexture = movTexture;
			movTexture.Play ();
			audio.Play ();
		} else {
			isOn = false;
			renderer.material.mainTexture = null;
			movTexture.Pause ();
			audio.Pause ();
		}

	}
}
