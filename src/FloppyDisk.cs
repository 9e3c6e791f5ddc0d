using UnityEngine;
using UnityEngine.UI;

public class FloppyDisk : MonoBehaviour {

	GameObject gameScripts;
	// Use this for initialization
	void Start () {

		gameScripts = GameObject.FindGameObjectWithTag ("Scripts");

	}

	// Update is called once per frame
	void Update () {
		transform.Rotate (Vector3.forward * 25 * Time.deltaTime);
	}

	public void FloppyDiskState()
	{
		gameScripts.GetComponent<MainMenu> ().MenuOn ();
		gameScripts.GetComponent<MainMenu> ().ToSave ();
	}
}
