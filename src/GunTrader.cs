using UnityEngine;
using UnityEngine.UI;

public class GunTrader : MonoBehaviour {

	GameObject gameScripts;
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
		switch (weap) {
		case 2:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costRevolver) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costRevolver;
			}
			break;
		case 3:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costAK) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costAK;
			}
			break;
		case 4:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costShotgun) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costShotgun;
			}
			break;
		case 5:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costKnife) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costKnife;
			}
			break;
		case 6:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costPistol) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costPistol;
			}
			break;
		case 7:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costGrenade) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costGrenade;
			}
			break;
		case 9:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costBottle) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costBottle;
			}
			break;
		case 10:
			if (gameScripts.GetComponent<PlayerParams> ().playerMoney >= costToyPistol) {
				gameScripts.GetComponent<Weapons> ().AddWeapon (weap);
				gameScripts.GetComponent<PlayerParams> ().playerMoney -= costToyPistol;
			}
			break;
		}
	}
}
