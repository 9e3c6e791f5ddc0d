/*
 * Pauses and resumes play by toggling time scale, cursor lock, audio and the active player
 * controls. Start resets these for each scene: the cursor is locked and hidden in gameplay scenes
 * and free in the MainMenu scene.
 */
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine;

public class Pause : MonoBehaviour {
	public GameObject player;
	public GameObject mainCamera;
	public GameObject weaponCamera;

	public bool isPause;

	private void Start() {
		// The player found by tag replaces any player assigned in the scene.
		player = GameObject.FindGameObjectWithTag("Player");

		// Time and audio are unpaused on scene load so a scene loaded from the pause menu does not
		// start frozen.
		Time.timeScale = 1;

		if (Application.loadedLevelName != "MainMenu") {
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		}

		if (Application.loadedLevelName == "MainMenu") {
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}

		AudioListener.pause = false;
	}

	private void Update() {

	}

	/// <summary>
	/// Both the walking controller and the orbit camera are disabled, whichever one is active.
	/// </summary>
	public void PauseOn() {
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		Time.timeScale = 0f;

		player.GetComponent <FirstPersonController>().enabled = false;
		mainCamera.GetComponent <UltimateOrbitCamera>().enabled = false;
		AudioListener.pause = true;

		isPause = true;
	}

	public void PauseOff() {
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		Time.timeScale = 1;


		// Only the control for the current mode is re-enabled: the walking controller on foot or
		// the orbit camera when in a car.
		if (!GetComponent <PlayerParams>().isInCar)
			player.GetComponent <FirstPersonController>().enabled = true;
		else
			mainCamera.GetComponent <UltimateOrbitCamera>().enabled = true;
		AudioListener.pause = false;

		player.GetComponent <FirstPersonController>().UpdateMouseLook ();

		isPause = false;
	}
}
