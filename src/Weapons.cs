/*
 * Keeps the player's weapon inventory as a list of weapon ids, plus an index into it for the
 * weapon in hand. DrawWeapon shows only that weapon's hands object and HUD icon, and ChangeWeapon,
 * RemoveWeapon and the scroll wheel in Update all go through it. Start hides everything, adds the
 * base weapons, restores weapons and ammo saved in PlayerPrefs under keys built from
 * Global.curLevel, and then draws. Right mouse runs the special actions of a few weapons, each
 * blocked by a flag that a coroutine clears after a delay. The ammo getters read the Gun or
 * HandsBall counts from the hands objects, which stay inactive unless they belong to the weapon in
 * hand.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Weapons : MonoBehaviour
{

	private GameObject player;
	private GameObject mainCamera;

	public GameObject hands;
	public GameObject handsRevolver;
	public GameObject handsAK;
	public GameObject handsShotgun;
	public GameObject handsKnife;
	public GameObject handsPistol;
	public GameObject handsGrenade;

    public GameObject yellowSystem;
    public GameObject handsBottle;
    public GameObject handsToyPistol;
    public GameObject spitSystem;
    public GameObject handsChicken;

    /// <summary>
    /// An index into allWeapons, not a weapon id, so the id in hand is allWeapons[currWeapon].
    /// </summary>
    public int currWeapon;
	public int ammoNow;
	public int ammoAll;

	public AudioClip[] funSound;
    public AudioClip spit;

    public Image gunSprite;
	public Sprite akIco;
	public Sprite handIco;
	public Sprite revolverIco;
	public Sprite pistolIco;
	public Sprite shotgunIco;
	public Sprite knifeIco;
	public Sprite faceIco;
	public Sprite grenadeIco;
    public Sprite shortsIco;
    public Sprite bottleIco;
    public Sprite toyPistolIco;
    public Sprite spitIco;
    public Sprite chickenlIco;

    /// <summary>
    /// Weapon ids in pickup order. AddWeapon appends an id only when it is absent, and this order
    /// drives scroll cycling and GetMyWeapons.
    /// </summary>
    private List<int> allWeapons = new List<int>();

	//Внутренние состояния
	private bool isFunTimer;	//Срабатывает ли сундук
    private bool isYellow;      //Только что стрелял жёлтым
    private bool isSpit;        //Только что плюнул

    public Text ammoText;		//Текст патронов

	void Start ()
	{

		// Looked up by tag once. Update later uses player for the distance check and mainCamera
		// for spawn positions.
		player = GameObject.FindGameObjectWithTag("Player");
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");

		// Every hands object starts hidden, and DrawWeapon at the end of Start turns on only the
		// chosen one.
		HideAllWeap();

		AddWeapon(Global.WEAPON_FACEHUGGER);
		AddWeapon(Global.WEAPON_HANDS);
		AddWeapon(Global.WEAPON_SHORTS);
        AddWeapon(Global.WEAPON_SPIT);
        AddWeapon(Global.WEAPON_CHICKEN);

        // Reads at most ten saved slots, keyed "<level>_Weap_<slot>", with "_AmmoNow" and
        // "_AmmoAll" suffixes holding counts. A slot that has no key is skipped.
        for (int a = 0; a < 10; a++)
		{
			if (PlayerPrefs.HasKey(Global.curLevel + "_Weap_" + a))
			{
				AddWeapon(PlayerPrefs.GetInt(Global.curLevel + "_Weap_" + a));
				switch(allWeapons[a])
				{
					case Global.WEAPON_REVOLVER:
						handsRevolver.SetActive(true);
						handsRevolver.GetComponent<Gun> ().ammoNow = PlayerPrefs.GetInt(Global.curLevel + "_Weap_" + a + "_AmmoNow");
						handsRevolver.GetComponent<Gun> ().ammoAll = PlayerPrefs.GetInt(Global.curLevel + "_Weap_" + a + "_AmmoAll");
						handsRevolver.SetActive(false);
						break;
					case Global.WEAPON_AK:
						handsAK.SetActive(true);
					handsAK.GetComponent<Gun> ().ammoNow = PlayerPrefs.GetInt(Global.curLevel + "_Weap_" + a + "_AmmoNow");
					handsAK.GetComponent<Gun> ().ammoAll = PlayerPrefs.GetInt(Global.curLevel + "_Weap_" + a + "_AmmoAll");
						handsAK.SetActive(false);
						break;
					case Global.WEAPON_SHOTGUN:
						handsShotgun.SetActive(true);
					handsShotgun.GetComponent<Gun> ().ammoNow = PlayerPrefs.GetInt(Global.curLevel + "_Weap_" + a + "_AmmoNow");
					handsShotgun.GetComponent<Gun> ().ammoAll = PlayerPrefs.GetInt(Global.curLevel + "_Weap_" + a + "_AmmoAll");
						handsShotgun.SetActive(false);
						break;
					case Global.WEAPON_PISTOL:
						handsPistol.SetActive(true);
						handsPistol.GetComponent<Gun> ().ammoNow = PlayerPrefs.GetInt(Global.curLevel + "_Weap_" + a + "_AmmoNow");
						handsPistol.GetComponent<Gun> ().ammoAll = PlayerPrefs.GetInt(Global.curLevel + "_Weap_" + a + "_AmmoAll");
						handsPistol.SetActive(false);
						break;
					case Global.WEAPON_GRENADE:
						handsGrenade.SetActive(true);
					// Grenades keep a single count, restored from the slot's AmmoNow key, and
					// their AmmoAll key is not read.
					handsGrenade.GetComponent<HandsBall> ().ballCount = PlayerPrefs.GetInt(Global.curLevel + "_Weap_" + a + "_AmmoNow");
						handsGrenade.SetActive(false);
						break;
				}
			}
		}


		// The argument is passed to DrawWeapon, which uses it as an index into allWeapons.
		DrawWeapon (Global.WEAPON_FACEHUGGER);
	}

	void Update ()
	{

		// Scrolling is ignored while paused, in the main menu, in a car or dead. The right-mouse
		// actions below check only the pause.
		if (!gameObject.GetComponent<Pause> ().isPause && Application.loadedLevelName != "MainMenu" && 
		    !gameObject.GetComponent<PlayerParams>().GetInCar() && !gameObject.GetComponent<PlayerParams>().IsDead())
		{
			if (Input.GetAxis ("Mouse ScrollWheel") < 0) {
				if (currWeapon > 0) {
					currWeapon--;
				} else {
					// Scrolling down from index 0 wraps to the last entry. With five weapons, 0
					// becomes 4.
					currWeapon = allWeapons.Count - 1;
				}

				DrawWeapon (currWeapon);
			}
			if (Input.GetAxis ("Mouse ScrollWheel") > 0) {
				if (currWeapon < allWeapons.Count - 1) {
					currWeapon++;
				} else {
					// Scrolling up past the last index wraps back to 0. With five weapons, 4
					// becomes 0.
					currWeapon = 0;
				}
				DrawWeapon (currWeapon);
			}
		}

		if (!gameObject.GetComponent<Pause> ().isPause)
		{
			//Проверяем сундук
			if (Input.GetKeyDown (KeyCode.Mouse1) && CurrWeaponNum() == Global.WEAPON_FACEHUGGER && !isFunTimer)
			{
				isFunTimer = true;

				// Plays a random clip from funSound at double volume. isFunTimer blocks a repeat
				// for the two seconds FunSoundTimer waits.
				gameObject.GetComponent<AudioSource>().PlayOneShot(funSound[UnityEngine.Random.Range(0,funSound.Length)],2f);
				StartCoroutine(FunSoundTimer());

				//Дёргаем все объекты типа People
				GameObject[] allPeoples = GameObject.FindGameObjectsWithTag("People");
				for (int a = 0; a < allPeoples.Length; a++)
				{
					// Only People-tagged objects closer than 10 units to the player get
					// BurpReaction, and the player is passed to them.
					if (Vector3.Distance(allPeoples[a].transform.position, player.transform.position) < 10)
					{
						allPeoples[a].GetComponent<People>().BurpReaction(player);
					}
				}
			}

			//Проверяем системы Жёлтый
			if (Input.GetKey (KeyCode.Mouse1) && CurrWeaponNum() == Global.WEAPON_SHORTS && !isYellow) 
			{
				// Spawns the effect 0.8 units below the camera and 1 unit ahead, turned the way
				// the camera faces. GetKey repeats this while the button is held.
				Instantiate (yellowSystem, new Vector3 (mainCamera.transform.position.x, mainCamera.transform.position.y - 0.8f, mainCamera.transform.position.z) + mainCamera.transform.forward * 1f, mainCamera.transform.rotation);
                isYellow = true;
                // With the button held, YellowTimer's random 0.07 to 0.12 second wait sets the
                // spawn rate.
                StartCoroutine(YellowTimer());
			}

            //Проверяем плевок
            if (Input.GetKeyDown(KeyCode.Mouse1) && CurrWeaponNum() == Global.WEAPON_SPIT && !isSpit)
            {
                gameObject.GetComponent<AudioSource>().PlayOneShot(spit, 2f);
                Instantiate(spitSystem, new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y - 0.8f, mainCamera.transform.position.z) + mainCamera.transform.forward * 1f, mainCamera.transform.rotation);
                isSpit = true;
                StartCoroutine(SpitTimer());
            }

        }
    }

	/// <summary>
	/// Sets the index first so that checks made later through CurrWeaponNum see the new weapon.
	/// </summary>
	public void ChangeWeapon(int weapon)
	{
		currWeapon = weapon;
		DrawWeapon (weapon);
	}

	//Вывод оружия
	public void DrawWeapon(int weapon)
	{
		// Hiding everything first leaves at most one hands object active. The face, shorts and
		// spit weapons only change the icon and show no hands.
		HideAllWeap ();
		if (allWeapons [weapon] == Global.WEAPON_FACEHUGGER) {
			gunSprite.GetComponent<Image>().sprite = faceIco;
		}
		if (allWeapons [weapon] == Global.WEAPON_HANDS) {
			gunSprite.GetComponent<Image>().sprite = handIco;
			hands.SetActive(true);
		}
		if (allWeapons [weapon] == Global.WEAPON_REVOLVER) {
			gunSprite.GetComponent<Image>().sprite = revolverIco;
			handsRevolver.SetActive(true);
		}
		if (allWeapons [weapon] == Global.WEAPON_AK) {
			gunSprite.GetComponent<Image>().sprite = akIco;
			handsAK.SetActive(true);
		}
		if (allWeapons [weapon] == Global.WEAPON_SHOTGUN) {
			gunSprite.GetComponent<Image>().sprite = shotgunIco;
			handsShotgun.SetActive(true);
		}
		if (allWeapons [weapon] == Global.WEAPON_KNIFE) {
			gunSprite.GetComponent<Image>().sprite = knifeIco;
			handsKnife.SetActive(true);
		}
		if (allWeapons [weapon] == Global.WEAPON_PISTOL) {
			gunSprite.GetComponent<Image>().sprite = pistolIco;
			handsPistol.SetActive(true);
		}
		if (allWeapons [weapon] == Global.WEAPON_GRENADE) {
			gunSprite.GetComponent<Image>().sprite = grenadeIco;
			handsGrenade.SetActive(true);
		}
		if (allWeapons [weapon] == Global.WEAPON_SHORTS) {
			gunSprite.GetComponent<Image>().sprite = shortsIco;
        }
        if (allWeapons[weapon] == Global.WEAPON_BOTTLE)
        {
            gunSprite.GetComponent<Image>().sprite = bottleIco;
            handsBottle.SetActive(true);
        }
        if (allWeapons[weapon] == Global.WEAPON_TOYPISTOL)
        {
            gunSprite.GetComponent<Image>().sprite = toyPistolIco;
            handsToyPistol.SetActive(true);
        }
        if (allWeapons[weapon] == Global.WEAPON_SPIT)
        {
            gunSprite.GetComponent<Image>().sprite = spitIco;
        }
        if (allWeapons[weapon] == Global.WEAPON_CHICKEN)
        {
            gunSprite.GetComponent<Image>().sprite = chickenlIco;
            handsChicken.SetActive(true);
        }

        // Infinite weapons show "Over9000". For other weapons this method leaves ammoText as it
        // was.
        if (IsInfinity())
		{
			ammoText.text = "Over9000";
		}
	}


	//Прячем все стволы
	public void HideAllWeap()
	{
		hands.SetActive(false);
		handsRevolver.SetActive(false);
		handsAK.SetActive(false);
		handsShotgun.SetActive(false);
		handsKnife.SetActive(false);
		handsPistol.SetActive(false);
		handsGrenade.SetActive(false);
        handsBottle.SetActive(false);
        handsToyPistol.SetActive(false);
        handsChicken.SetActive(false);
	}

	/// <summary>
	/// For an id already held, the list stays the same, but guns are still refilled and grenades
	/// still gain one.
	/// </summary>
	public void AddWeapon(int weap)
	{
		if (!WeaponContains (weap))
		{
			allWeapons.Add (weap);
		}
		// Guns are refilled to ammoNowMax and ammoAllMax. Grenades add one to ballCount, so two
		// grenade pickups raise it by 2. Other ids only join the list.
		switch(weap)
		{
			case Global.WEAPON_REVOLVER:
				handsRevolver.SetActive(true);
				handsRevolver.GetComponent<Gun>().ammoNow = handsRevolver.GetComponent<Gun> ().ammoNowMax;
				handsRevolver.GetComponent<Gun>().ammoAll = handsRevolver.GetComponent<Gun> ().ammoAllMax;
				// The hands object is activated to set the counts, then hidden again unless this
				// id is the one in hand, so the visible weapon does not change.
				if (allWeapons[currWeapon] != weap)
				{
					handsRevolver.SetActive(false);
				}
				break;
			case Global.WEAPON_AK:
				handsAK.SetActive(true);
				handsAK.GetComponent<Gun>().ammoNow = handsAK.GetComponent<Gun> ().ammoNowMax;
				handsAK.GetComponent<Gun>().ammoAll = handsAK.GetComponent<Gun> ().ammoAllMax;
				if (allWeapons[currWeapon] != weap)
				{
					handsAK.SetActive(false);
				}
				break;
			case Global.WEAPON_SHOTGUN:
				handsShotgun.SetActive(true);
				handsShotgun.GetComponent<Gun>().ammoNow = handsShotgun.GetComponent<Gun> ().ammoNowMax;
				handsShotgun.GetComponent<Gun>().ammoAll = handsShotgun.GetComponent<Gun> ().ammoAllMax;
				if (allWeapons[currWeapon] != weap)
				{
					handsShotgun.SetActive(false);
				}
				break;
			case Global.WEAPON_PISTOL:
				handsPistol.SetActive(true);
				handsPistol.GetComponent<Gun>().ammoNow = handsPistol.GetComponent<Gun> ().ammoNowMax;
				handsPistol.GetComponent<Gun>().ammoAll = handsPistol.GetComponent<Gun> ().ammoAllMax;
				if (allWeapons[currWeapon] != weap)
				{
					handsPistol.SetActive(false);
				}
				break;
			case Global.WEAPON_GRENADE:
				handsGrenade.SetActive(true);
				handsGrenade.GetComponent<HandsBall>().ballCount ++;
				if (allWeapons[currWeapon] != weap)
				{
					handsGrenade.SetActive(false);
				}
				break;
		}
	}

	/// <summary>
	/// Removes the first list entry equal to weap. An absent id changes nothing in the list, but
	/// the weapon is still changed below.
	/// </summary>
	public void RemoveWeapon(int weap)
	{
		for (int a = 0; a < allWeapons.Count; a++)
		{
			if (allWeapons[a] == weap)
			{
				// The loop stops at the first match, so this removes exactly one entry.
				allWeapons.Remove(allWeapons[a]);
				break;
			}
		}
		// The argument is used as an index by ChangeWeapon, which sets currWeapon to it and
		// redraws.
		ChangeWeapon (Global.WEAPON_FACEHUGGER);
	}

	bool WeaponContains(int weap)
	{
		for (int a = 0; a < allWeapons.Count; a++)
		{
			if (allWeapons[a] == weap)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Translates the current index into the weapon id held.
	/// </summary>
	int CurrWeaponNum()
	{
		return allWeapons [currWeapon];
	}
	IEnumerator FunSoundTimer()
	{
		yield return new WaitForSeconds(2);
		isFunTimer = false;
	}

	/// <summary>
	/// Lists the eight ids that use no Gun or HandsBall counter. For them, the ammo getters fall to
	/// their default case and return 0.
	/// </summary>
	public bool IsInfinity()
	{
		if (CurrWeaponNum() == Global.WEAPON_FACEHUGGER || CurrWeaponNum() == Global.WEAPON_HANDS || 
            CurrWeaponNum() == Global.WEAPON_KNIFE || CurrWeaponNum () == Global.WEAPON_SHORTS ||
            CurrWeaponNum() == Global.WEAPON_BOTTLE || CurrWeaponNum() == Global.WEAPON_TOYPISTOL || 
            CurrWeaponNum() == Global.WEAPON_SPIT || CurrWeaponNum() == Global.WEAPON_CHICKEN) {
			return true;
		}
		return false;
	}

    private IEnumerator YellowTimer()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.07f,0.12f));
        isYellow = false;
    }

    private IEnumerator SpitTimer()
    {
        yield return new WaitForSeconds(1);
        isSpit = false;
    }

    /// <summary>
    /// Returns a new array in inventory order, so changing it does not touch allWeapons.
    /// </summary>
    public int[] GetMyWeapons()
	{
		int[] myWeapons = new int[allWeapons.Count];
		for (int a = 0; a < allWeapons.Count; a++)
		{
			myWeapons[a] = allWeapons[a];
		}
		return myWeapons;
	}

	/// <summary>
	/// Returns the loaded count for guns and the ball count for grenades, and 0 for any other id.
	/// The hands object is switched on briefly and stays on only when it belongs to the weapon in
	/// hand.
	/// </summary>
	public int GetAmmoNow(int weap)
	{
		switch(weap)
		{
			case Global.WEAPON_REVOLVER:
				handsRevolver.SetActive(true);
				if (allWeapons[currWeapon] != weap)
				{
					handsRevolver.SetActive(false);
				}
				return handsRevolver.GetComponent<Gun>().ammoNow;
			case Global.WEAPON_AK:
				handsAK.SetActive(true);
				if (allWeapons[currWeapon] != weap)
				{
					handsAK.SetActive(false);
				}
				return handsAK.GetComponent<Gun>().ammoNow;
			case Global.WEAPON_SHOTGUN:
				handsShotgun.SetActive(true);
				if (allWeapons[currWeapon] != weap)
				{
					handsShotgun.SetActive(false);
				}
				return handsShotgun.GetComponent<Gun>().ammoNow;
			case Global.WEAPON_PISTOL:
				handsPistol.SetActive(true);
				if (allWeapons[currWeapon] != weap)
				{
					handsPistol.SetActive(false);
				}
				return handsPistol.GetComponent<Gun>().ammoNow;
			case Global.WEAPON_GRENADE:
				handsGrenade.SetActive(true);
				if (allWeapons[currWeapon] != weap)
				{
					handsGrenade.SetActive(false);
				}
				return handsGrenade.GetComponent<HandsBall>().ballCount;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Same pattern as GetAmmoNow, but returns the reserve count for guns. Grenades again return
	/// ballCount, because they keep a single count.
	/// </summary>
	public int GetAmmoAll(int weap)
	{
		switch(weap)
		{
			case Global.WEAPON_REVOLVER:
				handsRevolver.SetActive(true);
				if (allWeapons[currWeapon] != weap)
				{
					handsRevolver.SetActive(false);
				}
				return handsRevolver.GetComponent<Gun>().ammoAll;
			case Global.WEAPON_AK:
				handsAK.SetActive(true);
				if (allWeapons[currWeapon] != weap)
				{
					handsAK.SetActive(false);
				}
				return handsAK.GetComponent<Gun>().ammoAll;
			case Global.WEAPON_SHOTGUN:
				handsShotgun.SetActive(true);
				if (allWeapons[currWeapon] != weap)
				{
					handsShotgun.SetActive(false);
				}
				return handsShotgun.GetComponent<Gun>().ammoAll;
			case Global.WEAPON_PISTOL:
				handsPistol.SetActive(true);
				if (allWeapons[currWeapon] != weap)
				{
					handsPistol.SetActive(false);
				}
				return handsPistol.GetComponent<Gun>().ammoAll;
			case Global.WEAPON_GRENADE:
				handsGrenade.SetActive(true);
				if (allWeapons[currWeapon] != weap)
				{
					handsGrenade.SetActive(false);
				}
				return handsGrenade.GetComponent<HandsBall>().ballCount;
			default:
				return 0;
		}
	}
}
