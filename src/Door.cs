using UnityEngine;

public class Door : MonoBehaviour {

	private Quaternion startRot;
	private Quaternion endRot;
	public float openAngle = 90;
	private bool open = false;
	private bool locked = false;

	void Start () {
		startRot = transform.localRotation;
		endRot = startRot * Quaternion.Euler (0, openAngle, 0);
	}

	void Update () {

		// The door swings on its hinge toward the open or the shut angle.
		if (open)
			transform.localRotation = Quaternion.Slerp (transform.localRotation, endRot, Time.deltaTime * 4);
		else
			transform.localRotation = Quaternion.Slerp (transform.localRotation, startRot, Time.deltaTime * 4);

	}

	public void DoorState(){
		if (!locked)
			open = !open;
	}

	// A locked door shuts and stays shut until it is unlocked.
	public void LockDoor(){
		locked = true;
		open = false;
	}

	public void UnlockDoor(){
		locked = false;
	}
}
