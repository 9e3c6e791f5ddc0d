/*
 * Holds the player's health, money, wanted level, prison state and car and house flags, and shows
 * them on UI texts. Every 5 seconds Update tops up cops through PeopleSpawner to the count that
 * the wanted level calls for. When health reaches zero, the camera falls as a physics body, the
 * screen fades and the player is sent back to the start point, or to prison if wanted; wanted
 * status is then cleared and living cops are removed.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PlayerParams : MonoBehaviour {
	
	private GameObject player;
	private GameObject mainCamera;
	public GameObject prisonDoor;
	private GameObject carDoor;
	public Transform firstSpawn;
	public Transform prisonSpawn;
	public AudioSource prisonAudio;
	
	public float playerHealth;
	private float wantedTimer;
	private int prisonTime;
	public int playerMoney;
	private int wantedLevel;
	private int wantedPoints;
	private int maxCops;
	private int houseTriggers = 0;
	public AudioClip prisonOpen;
	public Text healthText;
	public Text wantedText;
	public Text moneyText;
	public Text prisonText;
	private bool isCopsTimer;
	public bool isInCar;
	private bool isInHouse;


	void Start () {

        player = GameObject.FindGameObjectWithTag("Player");
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		playerHealth = 100;
		wantedTimer = 0;
		playerMoney = 100;
		wantedLevel = 0;
		wantedPoints = 0;
		prisonTime = 0;
		maxCops = 0;

		player.transform.position = firstSpawn.position;

		// Levels 1 to 3 load saved money from PlayerPrefs, which yields 0 if the key is missing;
		// other levels keep 100.
		switch (Global.curLevel) {
			case 1:
				playerMoney = PlayerPrefs.GetInt("1_PlayerMoney");
				break;
			case 2:
				playerMoney = PlayerPrefs.GetInt("2_PlayerMoney");
				break;
			case 3:
				playerMoney = PlayerPrefs.GetInt("3_PlayerMoney");
				break;
		}

	}

	void Update () {

		if (!isCopsTimer) {

			isCopsTimer = true;

			// A negative difference, with more cops alive than needed, skips the loop; each
			// SpawnPeople call places at most one cop.
			maxCops = NeedCops() - CopsCount();

			for (int i = 0; i < maxCops; i++) {
				GetComponent<PeopleSpawner>().SpawnPeople(3, 50);
			}

			StartCoroutine(CopsSpawnTimer());

		}

	}

	void FixedUpdate () {

		moneyText.text = Mathf.Round(playerMoney) + "$";

		wantedText.text = Mathf.Round(wantedLevel) + "/4";

	}

	public void Damage (float damage, Vector3 hitForce) {

		if (playerHealth > 0) {

			// Integer Range(-5, 5) adds -5 to 4, so a 20 hit removes 15 to 24 health.
			playerHealth -= damage + UnityEngine.Random.Range(-5, 5);

			if (playerHealth <= 0) {
				
				playerHealth = 0;

				gameObject.GetComponent<Weapons>().ChangeWeapon(0);
				
				player.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = false;
				mainCamera.transform.parent = null;
				mainCamera.GetComponent<BoxCollider>().isTrigger = false;
				mainCamera.GetComponent<Rigidbody>().isKinematic = false;
				mainCamera.GetComponent<Rigidbody>().AddForce(hitForce * 500);
				mainCamera.GetComponent<Rigidbody>().AddTorque(UnityEngine.Random.Range(2f, 5f), UnityEngine.Random.Range(2f, 5f), UnityEngine.Random.Range(2f, 5f), ForceMode.Impulse);
				StartCoroutine(CameraFade());
				
			}

		}

		healthText.text = Mathf.Round(playerHealth) + "%";

	}

	IEnumerator CameraFade () {

		GetComponent<ScreenFade>().FadeIn();

		// Twenty steps of 0.05 every 0.25 seconds take listener volume from 1 to about 0 over 5
		// seconds.
		for (int i = 20; i > 0; i--) {
			AudioListener.volume -= .05f;
			yield return new WaitForSeconds(0.25f);
		}

		yield return new WaitForSeconds(3.0f);

		if (isInCar && carDoor != null) {
			carDoor.GetComponent<DoorTrigger>().PlayerFromCar();
		}

		// The wanted level is read before it is reset below, so a wanted player goes to prison.
		if (wantedLevel > 0) {
			player.transform.position = prisonSpawn.position;
			StartCoroutine(PrisonTimer());
		} else {
			player.transform.position = firstSpawn.position;
		}

		AudioListener.volume = 1;

		playerHealth = 100;
		healthText.text = Mathf.Round(playerHealth) + "%";

		wantedLevel = 0;
		wantedPoints = 0;
		wantedTimer = 0;

		// Living cops are destroyed; dead ones stay until their own removal timer runs out.
		ClearAllCops();
		
		player.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = true;
		mainCamera.transform.parent = player.transform;
		mainCamera.transform.localPosition = new Vector3(0f, 0f, 0f);
		mainCamera.GetComponent<BoxCollider>().isTrigger = true;
		mainCamera.GetComponent<Rigidbody>().isKinematic = true;

		GetComponent<ScreenFade>().FadeOut();

	}

	public void GetMoney (int money) {

		playerMoney += money;

	}

	public void WantedUp (int points) {
		
		wantedPoints += points;
		wantedTimer = 50;
			
			// Points map to levels: up to 0 gives 0, 1 to 10 gives 1, 11 to 30 gives 2, 31 to 80
			// gives 3, 81 to 200 gives 4; above 200 the level stays as it was. Two kills at 10
			// each give 20 points, level 2.
			if (wantedPoints <= 0) {
				wantedLevel = 0;
			}
			
			if (wantedPoints > 0 && wantedPoints <= 10) {
				wantedLevel = 1;
			}
			
			if (wantedPoints > 10 && wantedPoints <= 30) {
				wantedLevel = 2;
			}
			
			if (wantedPoints > 30 && wantedPoints <= 80) {
				wantedLevel = 3;
			}
			
			if (wantedPoints > 80 && wantedPoints <= 200) {
				wantedLevel = 4;
			}

	}

	/// <summary>
	/// Number of cops wanted per level: 0, 1, 3, 7 or 12.
	/// </summary>
	private int NeedCops () {

		int needPeoples = 0;

		switch (wantedLevel) {
		
			case 0: break;
		
			case 1: 
				needPeoples = 1;
				break;
		
			case 2: 
				needPeoples = 3;
				break;
		
			case 3:
				needPeoples = 7;
				break;

			case 4:
				needPeoples = 12;
				break;

			case 5:
				needPeoples = 52;
				break;

		}

		return needPeoples;

	}

	private void ClearAllCops () {

		GameObject[] allPeoples = GameObject.FindGameObjectsWithTag("People");

		for (int i = 0; i < allPeoples.Length; i++) {

			// Assumes every People-tagged object has a People component.
			if (allPeoples[i].GetComponent<People>().peopleType == 3 && !allPeoples[i].GetComponent<People>().GetIsDead()) {
				Destroy(allPeoples[i]);
			}

		}

	}

	private int CopsCount () {

		int copCount = 0;

		GameObject[] allPeoples = GameObject.FindGameObjectsWithTag("People");
		
		for (int i = 0; i < allPeoples.Length; i++) {
		
			if (allPeoples[i].GetComponent<People>().peopleType == 3 && !allPeoples[i].GetComponent<People>().GetIsDead()) {
				copCount++;
			}
		
		}

		return copCount;

	}


	IEnumerator AllCopsToMe () {

		// Waits one frame before gathering cops; CopToMe itself skips dead ones.
		yield return null;

		GameObject[] people = GameObject.FindGameObjectsWithTag("People");
		for (int i = 0; i < people.Length; i++) {
			if (people[i].GetComponent<People>().peopleType == 3) {
				people[i].GetComponent<People>().CopToMe();
			}
		}

	}

	public int GetWantedLevel () {
		
		return wantedLevel;
		
	}

	IEnumerator CopsSpawnTimer () {

		yield return new WaitForSeconds(5.0f);

		isCopsTimer = false;

	}

	public void NewCop () {

		maxCops++;

	}

	public void SpawnedCop () {

		maxCops--;

	}

	IEnumerator PrisonTimer () {
		
		prisonDoor.GetComponent<Door>().LockDoor();
		
		// 72 to 119 days; the loop also shows 0, so 73 days take about 18 seconds at 0.25 seconds
		// each.
		prisonTime = UnityEngine.Random.Range(72, 120);
		
		for (int i = prisonTime; i >= 0; i--) {
			prisonText.text = Mathf.Round(i) + " Days";
			yield return new WaitForSeconds(0.25f);
		}
		
		prisonAudio.PlayOneShot(prisonOpen, 1);
		prisonDoor.GetComponent<Door>().UnlockDoor();
		
	}

	public void SetInCar (bool isCar, GameObject doorObj) {

		isInCar = isCar;
		carDoor = doorObj;
		if (!isCar) {
			carDoor = null;
		}

	}

	public bool GetInCar () {

		return isInCar;

	}

	public bool IsDead () {

		if (playerHealth <= 0) {
			return true;
		} else {
			return false;
		}

	}

	public void SetInHouse (bool isHouse) {

		isInHouse = isHouse;

	}

	/// <summary>
	/// Uses the trigger count rather than isInHouse, so overlapping house triggers nest: the player
	/// is inside until every entered trigger is left.
	/// </summary>
	public bool GetInHouse () {

		if (houseTriggers > 0) {
			return true;
		} else {
			return false;
		}

	}

	public void UpdateHouseTriggers (bool isHouse) {

		if (isHouse) {
			houseTriggers++;
		} else {
			houseTriggers--;
		}

	}

}
