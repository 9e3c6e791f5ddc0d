/*
 * ShotRecoil holds recoilAccel at 20 in a short burst, then sets it to -20 for Update to ease back
 * to zero.
 */
using UnityEngine;
using System.Collections;

public class TestRecoil : MonoBehaviour {

	public float secondsDelay = 0.3f;

	private float seconds = 0.0f;
	public float recoilAccel;

	public float recoilSpeed = 1;
	private bool isRecoil = false;

	void Start () {
	
	}
	

	void Update () {
	
		if (!isRecoil)
			recoilAccel = (Mathf.Lerp (recoilAccel, 0.0f, Time.deltaTime*10));


	}

	public void ShotRecoil(){
	
		StartCoroutine (CoShotRecoil ());
	}

	private IEnumerator CoShotRecoil(){

		recoilAccel = 0.0f;
		seconds = 0.0f;
		recoilSpeed = 4;

		// With secondsDelay at 0.3, seconds goes from 0 to 0.3 in one pass, so the burst lasts a
		// single 0.1 s wait.
		while (seconds < secondsDelay) {
			isRecoil = true;
			seconds += 0.3f;
			recoilAccel = 20.0f;
			yield return new WaitForSeconds (0.1f);
		}

		isRecoil = false;
		recoilAccel = -20.0f;
		seconds = 0.0f;
		recoilSpeed = 1;


	}
}
