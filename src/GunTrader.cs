/*
 * Sells weapons for money. BuyWeapon takes a weapon number from Global, compares
 * PlayerParams.playerMoney with the fixed price for that weapon and, if the player can afford it,
 * adds the weapon through Weapons and subtracts the price. GunForSell calls it with its weap
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunTrader : MonoBehaviour {

	GameObject gameScripts;
	/// <summary>
	/// Prices are in playerMoney units; facehugger, hands, shorts, spit and chicken have none and
	/// cannot be bought here.
	/// </summary>
	int costRevolver = 120;
	int costAK = 300;
	int costPistol = 100;
	int costShotgun = 200;
	int costKnife = 10;
	int costGrenade = 50;
	int costBottle = 10;
	int costToyPistol = 10;
	// Use this for initialization
	void Start () {
		gameScripts = GameObject.FindGameObjectWithTag ("Scripts");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void BuyWeapon(int weap)
	{
		// A number with no case, such as WEAPON_HANDS, matches nothing, so no weapon is given and
		// no money is taken.
		switch (weap) {
		case Global.WEAPON_REVOLVER:
			// Money equal to the price is enough; with 250 an AK at 300 is refused while a shotgun
			// at 200 leaves 50.
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costRevolver) {
				// The weapon is added before the price is taken, and both happen only inside the
				// money check.
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costRevolver;
			}
			break;
		case Global.WEAPON_AK:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costAK) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costAK;
			}
			break;
		case Global.WEAPON_SHOTGUN:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costShotgun) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costShotgun;
			}
			break;
		case Global.WEAPON_KNIFE:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costKnife) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costKnife;
			}
			break;
		case Global.WEAPON_PISTOL:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costPistol) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costPistol;
			}
			break;
		case Global.WEAPON_GRENADE:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costGrenade) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costGrenade;
			}
			break;
		case Global.WEAPON_BOTTLE:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costBottle) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costBottle;
			}
			break;
		case Global.WEAPON_TOYPISTOL:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costToyPistol) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costToyPistol;
			}
			break;
		}
	}
}
