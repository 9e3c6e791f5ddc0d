using UnityEngine;

public class WindTower : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (Vector3.forward * 10 * Time.deltaTime);
	}
}
