using UnityEngine;

public class Global : MonoBehaviour {
	public static int curLevel = 0;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
