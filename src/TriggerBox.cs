/*
 * Applies a punch: sphere-casts around this object, then for each rigidbody hit outside its own
 * hierarchy damages People hitboxes or the player, knocks the body along the given direction,
 * spins it, and plays at most one random punch sound per call.
 */
using UnityEngine;

public class TriggerBox : MonoBehaviour {

	private GameObject gameScripts;

	public AudioClip[] punches;
	private bool isPunch;

	void Start () {
	
		gameScripts = GameObject.FindGameObjectWithTag ("Scripts");
	
	}

	void Update () {
	
	}

	public void EnemyDamage(Vector3 direction){
	
		int layerNumber = 0;
		// Inverting zero sets every bit, so the cast tests all layers.
		layerNumber = ~layerNumber;

		RaycastHit[] hit;
		hit = Physics.SphereCastAll (transform.position, 1.0f, transform.position, 0.1f, layerNumber);

		for (int i = 0; i < hit.Length; i++) {

			if (hit [i].collider.GetComponent<Rigidbody> () && hit [i].collider.transform.root != gameObject.transform.root) {

				if (hit [i].collider.tag == "HitBox" && hit [i].collider.transform.root.GetComponent<People> ())
					hit [i].collider.transform.root.GetComponent<People> ().HitMe (6.0f, false, true, gameObject);

                if (hit[i].collider.tag == "Player")
                    gameScripts.GetComponent<PlayerParams>().Damage(20, this.transform.forward);


				// Example: a direction of (0,0,1) gives an impulse of (0,-5,10).
				hit [i].collider.GetComponent<Rigidbody> ().AddForce ((new Vector3(direction.x, direction.y-0.5f, direction.z))*10, ForceMode.Impulse);
				hit [i].collider.GetComponent<Rigidbody> ().AddTorque (5,4,3,ForceMode.Impulse);

				if (!isPunch) {
					
					isPunch = true;
					GetComponent<AudioSource> ().PlayOneShot (punches [Random.Range (0, punches.Length)], 2.5f);

				}

				
			
			}
		}

		isPunch = false;


	}
}
