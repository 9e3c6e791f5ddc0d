/*
 * Hides every glass and brick piece at scene start and makes their mesh colliders convex; brick
 * colliders also become triggers, so the pieces neither show nor block until Gun turns them on.
 */
using UnityEngine;

public class GlassManager : MonoBehaviour {

	GameObject[] glass;
	GameObject[] brick;
	// Use this for initialization
	void Start () {
		glass = GameObject.FindGameObjectsWithTag ("GlassPiece");
		brick = GameObject.FindGameObjectsWithTag ("BrickPiece");
		for (int i = 0; i < glass.Length; i++) {
			glass [i].GetComponent<Renderer> ().enabled = false;
			glass [i].GetComponent<MeshCollider> ().convex = true;
		}
		for (int i = 0; i < brick.Length; i++) {
			// Brick pieces may lack a Renderer or MeshCollider, so each is checked first; glass
			// pieces are expected to have both.
			if (brick [i].GetComponent<Renderer> ()) {
				brick [i].GetComponent<Renderer> ().enabled = false;
			}
			if (brick [i].GetComponent<MeshCollider> ()) {
				brick [i].GetComponent<MeshCollider> ().convex = true;
				brick [i].GetComponent<MeshCollider> ().isTrigger = true;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
