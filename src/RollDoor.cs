/*
 * Slides the object at 0.4 units per second toward either its start position or a point zOffset
 * along its local up direction; the public methods only choose the target.
 */
using UnityEngine;

public class RollDoor : MonoBehaviour {

	private Vector3 startPos;
	private Vector3 endPos;
	public float zOffset;
	/// <summary>
	/// True sends the door back to startPos, so OpenDoor sets it false.
	/// </summary>
	private bool open = true;

	void Start () {
		startPos = transform.localPosition;
		endPos = startPos+(transform.localRotation*Vector3.up*zOffset);

	}

	void Update () {

		if (!open)
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, endPos, Time.deltaTime*0.4f);
		else
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, startPos, Time.deltaTime*0.4f);

	}

	public void DoorState(){
		open = !open;
	}

	public void OpenDoor(){
		open = false;
	}

	public void CloseDoor(){
		open = true;
	}
}
