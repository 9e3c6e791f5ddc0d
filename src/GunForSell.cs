using UnityEngine;

public class GunForSell : MonoBehaviour {

	GameObject gunTrader;
	public int weap;
	// Use this for initialization
	void Start () {
		gunTrader = GameObject.FindGameObjectWithTag ("GunTrader");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SellGun()
	{
		gunTrader.GetComponent<GunTrader> ().BuyWeapon (weap);
	}
}
