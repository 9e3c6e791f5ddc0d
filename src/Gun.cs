/*
 * Runs a player firearm. Update reads the left mouse button and R, Shot casts a ray from the main
 * camera and applies damage, blood or impact particles, glass breaking and physics pushes to what
 * it passes through, and reload moves rounds from ammoAll into ammoNow. weapMode gates everything:
 * 0 means ready, ShotDelay holds 2 for the cooldown, and ReloadStart holds 3 until ReloadEnd runs.
 * ReloadEnd and the sound methods are not called within this class.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Gun : MonoBehaviour {

	GameObject gameScripts;
	GameObject player;
	GameObject mainCamera;
	public GameObject blood;
	public GameObject hitParticle;
	public float secondsDelay = 0.1f;
	public bool isAutomatic;
	public bool isSniper;
	public AudioClip shot;
	public AudioClip trigger;
	public AudioClip magazineOut;
	public AudioClip magazineIn;
	public AudioClip revolverOpen;
	public AudioClip revolverReload;
	public AudioClip pumpIn;
	public AudioClip pumpOut;
	public AudioClip insertShell;
	public int ammoAll;
	public int ammoAllMax;
	public int ammoNow;
	public int ammoNowMax;
	public int gunPower;
	/// <summary>
	/// 0 ready, 2 cooling down after a shot, 3 reloading; only 0 allows firing or starting a
	/// reload.
	/// </summary>
	int weapMode;
	float seconds;
	RaycastHit gunHit;
	Ray gunRay;
	public Text ammoText;
	// Use this for initialization
	void Start () {
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		player = GameObject.FindGameObjectWithTag ("Player");
		gameScripts = GameObject.FindGameObjectWithTag ("Scripts");
	}

	// Deactivating the gun stops ShotDelay's coroutine before it sets weapMode back.
	void OnEnable () {
		// Also clears a reload left at 3, so a gun switched away mid-reload can fire again when it
		// comes back.
		weapMode = 0;
	}

	void FixedUpdate () {

		// In infinity mode the text is not updated here, so it keeps whatever was last written.
		if (gameScripts.GetComponent<Weapons> ().IsInfinity () == false) {
			ammoText.text = ammoNow.ToString () + " / " + ammoAll.ToString ();
		} 
		
	}
	
	// Update is called once per frame
	void Update () {
        if (weapMode == 0 && !gameScripts.GetComponent<Pause>().isPause)
        {
            if (isAutomatic)
            {
                // Held fire calls Shot every frame, but ShotDelay sets weapMode to 2, so the rate
                // is one shot per secondsDelay; with 0.1 that is at most about 10 a second.
                if (Input.GetKey(KeyCode.Mouse0)) Shot();
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.Mouse0)) Shot();
            }
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            // Reload only when ready, the magazine is not full and rounds remain in reserve.
            if (weapMode == 0 && ammoNow < ammoNowMax && ammoAll > 0)
            {
                ReloadStart();
            }
        }
    }
	void Shot () {
        if (seconds == 0) {
            if(ammoNow > 0)
            {
                ammoNow--;

                StartCoroutine(ShotAnim());

                GetComponent<AudioSource>().PlayOneShot(shot);
                // The ray starts at the camera and follows its forward axis; the hit test below
                // ends at 100 units.
                gunRay = new Ray(mainCamera.transform.position, mainCamera.transform.TransformDirection(Vector3.forward) * 100);
                RaycastHit[] gunHit;
                gunHit = Physics.RaycastAll(gunRay, 100);
                // RaycastAll does not return hits in order, so they are sorted nearest first; the
                // break below then stops at the first solid object and nothing behind it is
                // touched.
                System.Array.Sort(gunHit, (a, b) => a.distance.CompareTo(b.distance));
                foreach (var hit in gunHit)
                {
                    if (hit.transform.GetComponent<HitBox>())
                    {
                        Instantiate(blood, hit.point, Quaternion.Euler(270, 0, 0));
                        // Damage is twice gunPower, marked as gunfire, with the player given as
                        // the attacker.
                        hit.transform.GetComponent<HitBox>().HitMe(gunPower * 2, true, player);
                    }

                    if(hit.collider.tag == "GlassPiece")
                    {
                        // Expects piece, parent, grandparent: every renderer under the grandparent
                        // turns on, the parent's rigidbodies become non-kinematic so they fall,
                        // and the grandparent's own renderer is hidden.
                        var gpieces = hit.collider.gameObject.transform.parent.transform.parent.GetComponentsInChildren<Renderer>();
                        foreach(var gp in gpieces)
                        {
                            gp.enabled = true;
                        }
                        var grb = hit.collider.gameObject.transform.parent.GetComponentsInChildren<Rigidbody>();
                        foreach (var grp in grb)
                        {
                            grp.isKinematic = false;
                        }
                        if (hit.collider.gameObject.transform.parent.transform.parent.GetComponent<Renderer>())
                        {
                            hit.collider.gameObject.transform.parent.transform.parent.GetComponent<Renderer>().enabled = false;
                        }
                    }

                    // Impact particles only on surfaces that are neither a HitBox nor tagged
                    // People, facing along the surface normal.
                    if (!hit.transform.GetComponent<HitBox>() && hit.collider.tag != "People")
                    {
                        Instantiate(hitParticle, hit.point, Quaternion.LookRotation(hit.normal));
                    }
                    
                    
                    if(hit.transform.GetComponent<Rigidbody>())
                    {
                        // Every hit rigidbody the ray reaches gets a push of 2000 along the ray,
                        // including ones in front of the stopping object.
                        hit.transform.GetComponent<Rigidbody>().AddForce(gunRay.direction * 2000);
                    }

                    // The shot goes through people and glass; anything else solid stops it.
                    if (!hit.collider.isTrigger && !hit.transform.GetComponent<HitBox>() && hit.collider.tag != "People" && hit.collider.tag != "GlassPiece")
                    {
                        break;
                    }
                }
                // Cooldown and recoil start only when a round was actually fired.
                StartCoroutine(ShotDelay());
                gameScripts.GetComponent<TestRecoil>().ShotRecoil();
            }
            else
            {
                // The empty click uses GetKeyDown so an automatic gun clicks once per press, not
                // every frame.
                if (Input.GetKeyDown(KeyCode.Mouse0)) GetComponent<AudioSource>().PlayOneShot(trigger);
            }
        }
    }

    IEnumerator ShotAnim() {

        GetComponent<Animator>().SetBool("isShot", true);
        // isShot stays true for one frame only, enough for the Animator to pick up the transition.
        yield return null;
        GetComponent<Animator>().SetBool("isShot", false);
    }
	IEnumerator ShotDelay()
    {
        weapMode = 2;
        yield return new WaitForSeconds(secondsDelay);
        seconds = 0;
        weapMode = 0;
    }

	void ReloadStart()
    {
        weapMode = 3;
        GetComponent<Animator>().SetBool("isReload", true);
    }
	void ReloadEnd()
    {
		// Moves one round at a time until the magazine is full or reserve is empty; ammoNow 3,
		// ammoNowMax 8, ammoAll 2 ends as 5 and 0.
		while (ammoAll > 0 && ammoNow < ammoNowMax)

        {
            ammoNow++;
            ammoAll--;
        }
        GetComponent<Animator>().SetBool("isReload", false);
        weapMode = 0;
    }

    /// <summary>
    /// Each reload sound uses its own volume scale; the magazine sounds play at half volume.
    /// </summary>
    void MagazineOut()
    {
        GetComponent<AudioSource>().PlayOneShot(magazineOut, 0.5f);
    }
    void MagazineIn()
    {
        GetComponent<AudioSource>().PlayOneShot(magazineIn, 0.5f);
    }
    void RevolverOpen()
    {
        GetComponent<AudioSource>().PlayOneShot(revolverOpen, 1.2f);
    }
    void RevolverReload()
    {
        GetComponent<AudioSource>().PlayOneShot(revolverReload, 1f);
    }
    void PumpIn()
    {
        GetComponent<AudioSource>().PlayOneShot(pumpIn, 1f);
    }
    void PumpOut()
    {
        GetComponent<AudioSource>().PlayOneShot(pumpOut, 1f);
    }
    void InsertShell()
    {
        GetComponent<AudioSource>().PlayOneShot(insertShell, 1f);
    }
}
