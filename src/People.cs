/*
 * Drives one non-player character: a NavMeshAgent walks it between random PeopleNode points, and
 * an integer peopleMode (0 idle, 1 walk, 2 flee, 3 chase, 4 attack, 5 wait, 6 follow the player,
 * -1 dead) picks what Update does each frame. The public Set* methods switch modes and keep agent
 * speed and the Animator bools in step. HitMe applies damage, picks a reaction by peopleType (1
 * flees, 2 and 3 chase the attacker), and either kills the character or ragdolls it until it
 * settles. Coroutines handle attack cooldowns, screams, standing up and removal of the body.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

public class People : MonoBehaviour {
	
	private Animator anim;
	private UnityEngine.AI.NavMeshAgent agent;
	private GameObject gameScripts;
	private GameObject[] nodes;
	private GameObject player;
	public GameObject destObj;
	public GameObject peopleBody;
	public GameObject money;
	public GameObject legTriggerBox;
	public GameObject handTriggerBox;
	public int peopleMode;
	public int peopleType = 1;
	private int peopleWeapon;
	/// <summary>
	/// Counts the frames left in which Update pins the character back to its spawn position.
	/// </summary>
	private int startPosSets = 10;
	private float peopleHealth;
	private float peopleSpeed;
	private Vector3 startPos;
	public bool isDead;
	private bool isHitTimer = false;
	private bool isScream = false;
	private bool isFallen = false;
	private bool isCanStand = false;
	public AudioClip[] punches;
	public AudioClip[] screams;
	public AudioClip[] policeScreams;
	public AudioClip[] laughs;
	/// <summary>
	/// All child rigidbodies of the ragdoll; kinematic while animated, physical while dead or
	/// knocked down.
	/// </summary>
	private Rigidbody[] phChild;


	void Start () {

        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
		nodes = GameObject.FindGameObjectsWithTag("PeopleNode");
		player = GameObject.FindGameObjectWithTag("Player");
		anim = gameObject.GetComponent<Animator>();
		agent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
		agent.speed = peopleSpeed;
		peopleHealth = 100.0f;
        // Range over floats, so any speed from 1.8 to 2.5; running modes use 2.5 times this value.
        peopleSpeed = UnityEngine.Random.Range(1.8f, 2.5f);
        peopleMode = 1;
        phChild = gameObject.GetComponentsInChildren<Rigidbody>();

        PhysOff();
        // Needs at least one PeopleNode in the scene, since SetDestObj indexes the nodes array.
        SetDestObj();
        SetWalk();

		// Type 3 starts out chasing the player instead of wandering.
		if (peopleType == 3) {
			destObj = player;
			SetRunToMe();
		}

		foreach (Rigidbody child in phChild) {
			child.isKinematic = true;
		}

		startPos = gameObject.transform.position;
		gameObject.transform.position = startPos;
			
	}

	void Update () {

		// For the first ten frames the position is forced back to where Start found it.
		if (startPosSets > 0) {
			gameObject.transform.position = startPos;
			startPosSets--;
		}

		peopleBody.transform.localRotation = Quaternion.Euler(new Vector3(peopleBody.transform.localRotation.z, 0, peopleBody.transform.localRotation.z));

		// On reaching a node within 2 units, a walker picks another random node, so it wanders
		// without end.
		if (peopleMode == 1 && Vector3.Distance(gameObject.transform.position, destObj.transform.position) < 2f) {
			SetDestObj();
		}

		if (peopleMode == 2) {

			// A fleeing character runs to a random node and returns to walking once it gets there.
			if (Vector3.Distance(gameObject.transform.position, destObj.transform.position) < 2f) {
				SetWalk();
				SetDestObj();
			}
			// isScream limits screams to one per ScreamTimer run, that is one every 2 to 4
			// seconds.
			if (!isScream) {
				isScream = true;
				StartCoroutine(ScreamTimer());
			}
		}

		if (peopleMode == 3 && !isFallen) {

			if (!isDead) {
				agent.SetDestination(destObj.transform.position);
			}
			// Chase turns into attack below 2.5 units, and attack turns back into chase above 2.8,
			// so the gap keeps it from flipping every frame.
			if (peopleWeapon == 0 && Vector3.Distance(gameObject.transform.position, destObj.transform.position) < 2.5f) {
				SetHitMe();
			}
			if (peopleType == 3 && !isScream) {
				isScream = true;
				StartCoroutine(CopsScreamTimer());
			}
		}

		if (peopleMode == 4 && !isFallen) {
			
			// Turns toward the target at a rate of 4 times the frame time, since the agent is
			// stopped while attacking.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(destObj.transform.position - transform.position), 4 * Time.deltaTime);

			// isHitTimer stays true from the start of a swing until EndAttackTimer clears it, so a
			// new swing waits for the last one to end.
			if (!isHitTimer) {

				if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Hit")) {
					isHitTimer = true;
					StartCoroutine("HitTimer");
				}

			}

			if (Vector3.Distance(gameObject.transform.position, destObj.transform.position) > 2.8f) {
				SetRunToMe();
			}

		}

		// Wait and follow use the same kind of gap: follow stops below 3 units and waiting resumes
		// following above 3.5.
		if (peopleMode == 5 && Vector3.Distance(gameObject.transform.position, destObj.transform.position) > 3.5f) {
			SetFallowMe();
		}

		if (peopleMode == 6 && !isFallen) {

			if (!isDead) {
				agent.SetDestination(destObj.transform.position);
			}

			if (peopleWeapon == 0 && Vector3.Distance(gameObject.transform.position, destObj.transform.position) < 3f) {
				SetWait();
			}
		}

		// Characters more than 100 units from the player are removed; types 1 and 2 also notify
		// the spawner.
		if ((Vector3.Distance(gameObject.transform.position, player.transform.position) > 100) && !isDead) {

			if (peopleType == 1 || peopleType == 2) {
				gameScripts.GetComponent<PeopleSpawner>().NewPeople();
			}

			isDead = true;
			Destroy(gameObject);
		}

		if (isCanStand) {

			// Standing up starts only once the first ragdoll body has nearly stopped; StandUpTimer
			// clears isCanStand so it starts once.
			if (phChild[0].velocity.magnitude < 0.2f) {
				StartCoroutine(StandUpTimer());
			}

		}


	}

	public void SetIdle () {

		// Idle does not override flee, chase or attack (modes 2, 3 and 4).
		if (peopleMode != 3 && peopleMode != 4 && peopleMode != 2) {
			peopleMode = 0;
			agent.Stop();
			anim.SetBool("isIdle", true);
			anim.SetBool("isWalk", false);
			anim.SetBool("isRun", false);
		}

	}

	public void SetWait () {

		peopleMode = 5;
		agent.Stop();
		anim.SetBool("isIdle", true);
		anim.SetBool("isWalk", false);
		anim.SetBool("isRun", false);

	}

	public void SetWalk () {

		peopleMode = 1;
		agent.speed = peopleSpeed;
		agent.Resume();
		anim.SetBool("isIdle", false);
		anim.SetBool("isWalk", true);
		anim.SetBool("isRun", false);

	}

	/// <summary>
	/// Fleeing runs at 2.5 times walking speed toward a fresh random node.
	/// </summary>
	public void SetRunFromMe () {

		peopleMode = 2;
		agent.speed = peopleSpeed * 2.5f;
		agent.Resume();
		anim.SetBool("isIdle", false);
		anim.SetBool("isWalk", false);
		anim.SetBool("isRun", true);
		SetDestObj();

	}

	public void SetRunToMe () {

		peopleMode = 3;
		agent.speed = peopleSpeed * 2.5f;
		agent.Resume();
		anim.SetBool("isIdle", false);
		anim.SetBool("isWalk", false);
		anim.SetBool("isHit", false);
		anim.SetBool("isRun", true);
		isHitTimer = false;

	}

	public void SetFallowMe () {

		// Guarded like SetIdle, so a fleeing, chasing or attacking character ignores a request to
		// follow.
		if (peopleMode != 3 && peopleMode != 4 && peopleMode != 2) {
			peopleMode = 6;
			agent.speed = peopleSpeed * 2.5f;
			agent.Resume();
			anim.SetBool("isIdle", false);
			anim.SetBool("isWalk", false);
			anim.SetBool("isHit", false);
			anim.SetBool("isRun", true);
			destObj = player;
			isHitTimer = false;
		}

	}

	public void SetHitMe () {

		peopleMode = 4;
		agent.Stop();
		anim.SetBool("isIdle", true);
		anim.SetBool("isWalk", false);
		anim.SetBool("isRun", false);
	}

	public void CopToMe () {

		if (!isDead) {
			SetRunToMe();
		}

	}

	public void SetDestObj () {

		// Range with int arguments excludes the upper bound, so any node index from 0 to
		// nodes.Length - 1 can come up.
		destObj = nodes[UnityEngine.Random.Range(0, nodes.Length)];
		agent.SetDestination(destObj.transform.position);

	}

	public void PhysOn () {

		foreach (Rigidbody child in phChild) {
			child.isKinematic = false;
		}
		
	}

	public void PhysOff () {
		
		foreach (Rigidbody child in phChild) {
			child.isKinematic = true;
		}

	}
		

	public void HitMe (float hitPower, bool isGun, bool isStrong, GameObject hitObject) {
		
		peopleHealth -= hitPower;

		// The isDead check lets the death branch run once, even if damage keeps arriving.
		if (peopleHealth <= 0 && !isDead) {
			peopleMode = -1;
			agent.Stop();
			agent.speed = 0;
			anim.enabled = false;
			PhysOn();
			// Integer Range(0, 3) gives 0, 1 or 2 money drops, spawned 2 units above the body.
			int randomMony = UnityEngine.Random.Range(0, 3);
			for (int i = 0; i < randomMony; i++) {
				GameObject mony = Instantiate(money, new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), transform.rotation);
				mony.GetComponent<Rigidbody>().AddForce(transform.up * 1f, ForceMode.Impulse);
				mony.GetComponent<Rigidbody>().AddTorque(5, 5, 5, ForceMode.Impulse);
			}
			isDead = true;
			// Killing raises the player's wanted points by 10 when the player struck the blow or
			// was this character's target.
			if (hitObject == player || destObj == player) {
				gameScripts.GetComponent<PlayerParams>().WantedUp(10);
			}
			StartCoroutine(PeopleDeath());
		}

		if (!isDead) {

			// A null hitObject, as from a car, changes no mode but can still knock the character
			// down.
			if (hitObject != null) {
				if (peopleType == 1 && peopleMode != 2) {
					SetRunFromMe();
				}
				if (peopleType == 2 && peopleMode != 3) {
					// The attacker's root object becomes the target, so a hit from a child
					// collider still aims at the whole character.
					destObj = hitObject.transform.root.gameObject;
					SetRunToMe();
				}
				if (peopleType == 3 && peopleMode != 3) {
					destObj = hitObject.transform.root.gameObject;
					SetRunToMe();
				}
			}

			// A strong hit turns the character into a ragdoll; CanStandUpTimer arms standing up
			// one frame later, after the bodies start moving.
			if (isStrong) {

				isFallen = true;

				agent.Stop();
				anim.SetBool("isIdle", false);
				anim.SetBool("isWalk", false);
				anim.SetBool("isHit", false);
				anim.SetBool("isRun", false);

				RagdollHelper ragdollHelper = GetComponent<RagdollHelper>();
				ragdollHelper.ragdolled = true;

				PhysOn();

				if (!isDead) {
					StartCoroutine(CanStandUpTimer());
				}

			}

		}

	}

	private void Kick () {

		legTriggerBox.GetComponent<TriggerBox>().EnemyDamage(transform.forward);

	}

	private void Hook () {

		handTriggerBox.GetComponent<TriggerBox>().EnemyDamage(transform.forward);

	}

	public void PlayerDamage () {

		// Damage lands only within 4 units and only unarmed (peopleWeapon 0): 20 to a
		// CharacterController target, or a HitMe of 20 to a living People, which then reacts to
		// this character.
		if (Vector3.Distance(gameObject.transform.position, destObj.transform.position) <= 4f) {

			if (destObj.GetComponent<CharacterController>() && peopleWeapon == 0) {
				gameScripts.GetComponent<PlayerParams>().Damage(20, transform.forward);
				GetComponent<AudioSource>().PlayOneShot(punches[UnityEngine.Random.Range(0, punches.Length)], 2.5f);
			}

			if (destObj.GetComponent<People>() && !destObj.GetComponent<People>().isDead && peopleWeapon == 0) {
				destObj.GetComponent<People>().HitMe(20, false, false, gameObject);
				GetComponent<AudioSource>().PlayOneShot(punches[UnityEngine.Random.Range(0, punches.Length)], 2.5f);
			}

		}

	}

	IEnumerator HitTimer () {

		anim.SetBool("isIdle", false);
		anim.SetBool("isHit", true);

		// Integer Range(0, 2) picks hitType 0 or 1, one of two attack animations.
		switch (UnityEngine.Random.Range(0, 2)) {
		case 0:
			anim.SetFloat("hitType", 0);
			break;
		case 1:
			anim.SetFloat("hitType", 1);
			break;
		}

		// isHit is held for a single frame, enough for the Animator to start the hit state.
		yield return null;

		anim.SetBool("isIdle", true);
		anim.SetBool("isHit", false);

	}

	void EndAttack () {

		StartCoroutine(EndAttackTimer());

	}

	IEnumerator EndAttackTimer() {

		yield return new WaitForSeconds(.2f);
		isHitTimer = false;


	}

	IEnumerator PeopleDeath () {

		// The collider goes off at once; after 10 seconds the spawner is notified, and after 25
		// more the body is destroyed, 35 seconds in all.
		GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds(10.0f);

		if (peopleType == 1 || peopleType == 2) {
			gameScripts.GetComponent<PeopleSpawner>().NewPeople();
		}

		yield return new WaitForSeconds(25.0f);
		Destroy(gameObject);

	}

	void OnTriggerEnter(Collider other) {

		// A car trigger deals 10 damage as a strong hit, which knocks the character down.
		if (other.gameObject.tag == "Car") {
			HitMe(10, false, true, null);
		}

	}

	public bool GetIsDead() {

		return isDead;

	}

	IEnumerator ScreamTimer () {

		GetComponent<AudioSource>().PlayOneShot(screams[UnityEngine.Random.Range(0, screams.Length)], 3f);

		yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
		isScream = false;

	}

	IEnumerator CopsScreamTimer () {

		GetComponent<AudioSource>().PlayOneShot(policeScreams[UnityEngine.Random.Range(0, policeScreams.Length)], 3f);

		yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
		isScream = false;

	}

	IEnumerator CanStandUpTimer () {

		yield return null;
		isCanStand = true;

	}

	IEnumerator StandUpTimer () {

		isCanStand = false;
		yield return new WaitForSeconds(UnityEngine.Random.Range(1, 1.1f));

		// isCanStand set again during the wait means the body moved again, so standing is skipped.
		if (!isDead && !isCanStand) {

			RagdollHelper ragdollHelper = GetComponent<RagdollHelper>();
			ragdollHelper.ragdolled = false;
			PhysOff();

		}

	}


	void ToLive () {

		isFallen = false;

		// Restores the movement that matches the stored mode; attack (4) resumes as a chase, and
		// modes 5 and 6 are left as they are.
		switch (peopleMode) {

			case 0:
				SetIdle();
				break;

			case 1:
				SetWalk();
				break;

			case 2:
				SetRunFromMe();
				break;

			case 3:
				SetRunToMe();
				break;

			case 4:
				SetRunToMe();
				break;

		}
			
	}

	public void BurpReaction (GameObject obj) {

		StartCoroutine(StartBurpReaction(obj));

	}

	IEnumerator StartBurpReaction (GameObject obj) {

		yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 1f));

		// One chance in five (0 of 0 to 4) to react as if hit with zero damage, which starts the
		// type's flee or chase; otherwise it laughs.
		int randomReaction = UnityEngine.Random.Range(0, 5);
		if (randomReaction == 0) {
			HitMe(0, false, false, obj);
		} else {
			GetComponent<AudioSource>().PlayOneShot(laughs[UnityEngine.Random.Range(0, laughs.Length)], 1.5f);
		}

	}

	IEnumerator StartPosTimer () {

		// Holds the character at fixed coordinates ten times, 0.1 seconds apart, about one second
		// in all.
		for (int i = 0; i < 10; i++) {
			transform.position = new Vector3(-157.7224f, 3.049848f, -202.7765f);
			yield return new WaitForSeconds(.1f);
		}

	}

}
