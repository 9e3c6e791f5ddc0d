using UnityEngine;

public class Global : MonoBehaviour {
	public static int curLevel = 0;

	// Weapon numbers, as Weapons, GunTrader and the saves use them
	public const int WEAPON_FACEHUGGER = 0;
	public const int WEAPON_HANDS = 1;
	public const int WEAPON_REVOLVER = 2;
	public const int WEAPON_AK = 3;
	public const int WEAPON_SHOTGUN = 4;
	public const int WEAPON_KNIFE = 5;
	public const int WEAPON_PISTOL = 6;
	public const int WEAPON_GRENADE = 7;
	public const int WEAPON_SHORTS = 8;
	public const int WEAPON_BOTTLE = 9;
	public const int WEAPON_TOYPISTOL = 10;
	public const int WEAPON_SPIT = 11;
	public const int WEAPON_CHICKEN = 12;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
