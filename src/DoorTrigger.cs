using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class DoorTrigger : MonoBehaviour {

	private GameObject player;
	private GameObject mainCamera;
	private GameObject gameScripts;
	public GameObject car;

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		gameScripts = GameObject.FindGameObjectWithTag ("Scripts");
	}

	// The player gets in: the orbit camera takes over, and the player rides with the car.
	public void PlayerToCar(){
		player.GetComponent<FirstPersonController> ().enabled = false;
		mainCamera.GetComponent<UltimateOrbitCamera> ().enabled = true;
		player.transform.parent = car.transform;
		gameScripts.GetComponent<PlayerParams> ().SetInCar (true, gameObject);
	}

	// The player gets out at this door.
	public void PlayerFromCar(){
		player.transform.parent = null;
		player.transform.position = transform.position;
		mainCamera.GetComponent<UltimateOrbitCamera> ().enabled = false;
		player.GetComponent<FirstPersonController> ().enabled = true;
		gameScripts.GetComponent<PlayerParams> ().SetInCar (false, null);
	}
}
