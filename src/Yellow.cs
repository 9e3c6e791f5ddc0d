using UnityEngine;
using System.Collections;

public class Yellow : MonoBehaviour {

	GameObject player;
	
	bool isYellow;			//Только что стрелял жёлтым
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");

		StartCoroutine (LifeTimer());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//Столкновение частицы
	void OnParticleCollision(GameObject other)
	{
		//Если частица врезалась в ХитБокс
		if (!isYellow && other.tag == "HitBox")
		{
			isYellow = true;

			StartCoroutine(YellowTimer());

			other.GetComponent<HitBox>().HitMe(0,false,player);
		}
	}
	
	IEnumerator YellowTimer()
	{
		yield return new WaitForSeconds(0.5f);
		isYellow = false;
	}

	IEnumerator LifeTimer()
	{
		yield return new WaitForSeconds(10);
		
		Destroy(this.gameObject);
	}
}
