/*
 * Forwards damage to the People component on the root object, scaled by hitBoxFactor; a factor of
 * 2 turns a hit of 10 into 20. A rigidbody from another object moving faster than 3 units per
 * second causes a hit of 1 with no attacker.
 */
using UnityEngine;

public class HitBox : MonoBehaviour {
	
	GameObject people;
	public float hitBoxFactor = 1f;
	// Use this for initialization
	void Start () {
		people = transform.root.gameObject;
        if (GetComponent<CharacterJoint>())
        {
            GetComponent<CharacterJoint>().enableProjection = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void LateUpdate () {

	}

	public void HitMe (float hitPower, bool isGun, GameObject hitObject) {
		people.GetComponent<People> ().HitMe (hitPower * hitBoxFactor, isGun, false, hitObject);
	}

	void OnCollisionEnter(Collision collision)
	{
		// Comparing roots skips the body's own parts, so its limbs hitting each other cause no
		// damage.
		if(collision.gameObject.GetComponent<Rigidbody>() && 
			collision.gameObject.transform.root != gameObject.transform.root)
		{
			if (collision.gameObject.GetComponent<Rigidbody> ().velocity.magnitude > 3)
			{
                people.GetComponent<People>().HitMe(1, false, true, null);
            }
        }
    }
}
