/*
 * Checks usable objects, townspeople and police, death and prison, and scenery effects through
 * Game.Do commands, direct calls on game components, and reads of Engine.Scene and the drawn GUI.
 * Tests about the police or people counts set PeopleSpawner.maxPeople to 0, so the only people
 * present are those a test spawns or the police send. Every "wait" advances simulated time, so
 * long timers such as the 35-second body removal or the prison term run within one test.
 * Game.Person leaves exactly one person, of a chosen type, standing about 50 units from the
 * spawner.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;
using static Game;

// Jobs 21-39: things to use, people and the police, the scenery.
public class WorldTests
{
	/// <summary>
	/// Counts living people of type 3 only. Dead cops are not counted, so after the respawn the
	/// count should fall back to 0.
	/// </summary>
	static int Cops => GameObject.FindGameObjectsWithTag("People").Count(p => p.GetComponent<People>().peopleType == 3 && !p.GetComponent<People>().isDead);

	[Fact]
	public void TheHintShowsFacingSomethingUsableAndNotWhilePaused()
	{
		using var game = new Game();
		game.Do("wait 0.1");
		// At the spawn point the player faces nothing usable, so no Hint texture is drawn.
		Assert.DoesNotContain(GUI.drawn, d => d.texture.name == "Hint");
		game.Do("go Door");
		Assert.Contains(GUI.drawn, d => d.texture.name == "Hint");
		game.Do("press Escape");
		// Pausing hides the hint even while the player still faces the door.
		Assert.DoesNotContain(GUI.drawn, d => d.texture.name == "Hint");
	}

	[Fact]
	public void TheMicrowaveSetsItsTimeWithinBoundsCountsDownAndStops()
	{
		using var game = new Game();
		game.Do("go MWLeft", "press E");
		// Lowering the time at 0:00 stays at 0:00.
		Assert.Equal("0:00", Text("MicrowaveTime"));
		game.Do("go MWRight");
		// Each step is 10 seconds, as the last step shows. 32 steps would reach 320 seconds, but
		// the time stops at the 5:00 cap.
		for (int i = 0; i < 32; i++) game.Do("press E");
		Assert.Equal("5:00", Text("MicrowaveTime"));
		game.Do("go MWLeft", "press E", "press E", "press E");
		// Three steps down from 5:00 give 4:30.
		Assert.Equal("4:30", Text("MicrowaveTime"));
		game.Do("go MWPlay", "press E", "wait 2");
		Assert.Contains("MicrowaveNoise", game.Sounds);
		Assert.Equal("4:27", Text("MicrowaveTime"));
		game.Do("go MWStop", "press E", "wait 1");
		Assert.Equal("4:27", Text("MicrowaveTime"));
		// A second Stop clears the time to 0:00.
		game.Do("press E");
		Assert.Equal("0:00", Text("MicrowaveTime"));
		// One step up sets 0:10, so 10.1 seconds of play run the time out and play the finish
		// sound.
		game.Do("go MWRight", "press E", "go MWPlay", "press E", "wait 10.1");
		Assert.Equal("0:00", Text("MicrowaveTime"));
		Assert.Contains("MicrowaveFinish", game.Sounds);
	}

	[Fact]
	public void TheTVPlaysPausesAndTurnsOffWhenThePlayerWalksAway()
	{
		using var game = new Game();
		var tv = Get<TVSet>("TV");
		game.Do("go TV", "press E");
		Assert.True(tv.movTexture.isPlaying && tv.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(tv.movTexture, tv.renderer.material.mainTexture);
		game.Do("press E");
		Assert.False(tv.movTexture.isPlaying || tv.GetComponent<AudioSource>().isPlaying);
		// The third E resumes playback. Walking away to FirstSpawn then stops the movie and clears
		// the screen's texture.
		game.Do("press E", "go FirstSpawn");
		Assert.False(tv.movTexture.isPlaying);
		Assert.Null(tv.renderer.material.mainTexture);
	}

	[Fact]
	public void ADoorSwingsOpenAndShutButNotWhileLocked()
	{
		using var game = new Game();
		var door = Find("Door").transform;
		game.Do("go Door", "press E", "wait 2");
		// A 90-degree turn about y gives a quaternion y of sin(45°), about 0.707.
		Assert.InRange(door.localRotation.y, 0.69f, 0.72f);
		game.Do("press E", "wait 2");
		Assert.InRange(door.localRotation.y, -0.01f, 0.01f);
		Get<Door>("PrisonDoor").LockDoor();
		game.Do("go PrisonDoor", "press E", "wait 2");
		// After LockDoor, E has no effect and the prison door keeps its closed rotation.
		Assert.Equal(0, Find("PrisonDoor").transform.localRotation.y);
	}

	[Fact]
	public void TheRollDoorOpensWhileABodyIsInItsTriggerAndShutsWhenTheLastLeaves()
	{
		using var game = new Game();
		var door = Find("RollDoor").transform;
		game.Do("go RollDoorTrigger", "wait 3");
		Assert.InRange(door.position.y, 2.1f, 2.3f);
		// A copy of a pin placed in the trigger keeps the door rising after the player leaves.
		var visitor = UnityEngine.Object.Instantiate(Find("Pin"), Find("RollDoorTrigger").transform.position, Quaternion.identity);
		game.Do("wait 0.1", "go FirstSpawn", "wait 1");
		Assert.InRange(door.position.y, 2.5f, 2.7f);
		visitor.transform.position = Vector3.zero;
		game.Do("wait 5");
		// Once the last body has left, the door comes back down to a height of 1, checked to two
		// decimal places.
		Assert.Equal(1, door.position.y, 2);
	}

	[Fact]
	public void TheCarTakesThePlayerInLocksTheWeaponsAndLetsHimOutWhenHeDies()
	{
		using var game = new Game();
		game.Do("go CarDoor", "press E");
		Assert.True(Player.isInCar && Get<UltimateOrbitCamera>("MainCamera").enabled);
		Assert.False(Get<FirstPersonController>("Player").enabled);
		// The car is moved to z = 30. The player ends up at z = 27.3, which shows that the player
		// travels with the car.
		Find("Car").transform.position = new Vector3(-100, 1, 30);
		game.Do("scroll 1");
		// Scrolling is ignored in the car, so the weapon stays at slot 0.
		Assert.Equal(0, Get<Weapons>("Scripts").currWeapon);
		Assert.Equal(27.3f, Find("Player").transform.position.z, 1);
		Player.Damage(500, Vector3.forward);
		// Nine seconds after death, the player is out of the car, has the first-person controls
		// back and is no longer parented to it.
		game.Do("wait 9");
		Assert.False(Player.isInCar || Get<UltimateOrbitCamera>("MainCamera").enabled);
		Assert.True(Get<FirstPersonController>("Player").enabled);
		Assert.Null(Find("Player").transform.parent);
	}

	[Fact]
	public void TheBowlingTerminalPutsThePinsBackAtRest()
	{
		using var game = new Game();
		var pin = Find("Pin").GetComponent<Rigidbody>();
		Vector3 start = pin.transform.position;
		pin.AddForce(new Vector3(0, 0, 5), ForceMode.Impulse);
		game.Do("wait 0.1", "go Terminal", "press E");
		// Compared with == so that small float differences after the reset still pass.
		Assert.True(start == pin.transform.position && pin.velocity == Vector3.zero);
	}

	[Fact]
	public void TalkingPausesAndAskingToFollowBringsThePersonAlong()
	{
		using var game = new Game();
		var person = game.Person(1);
		// Escape during the dialogue must not open the pause menu.
		game.Do("go People", "press E", "press Escape");
		Assert.True(Get<Dialogues>("Scripts").isDialogue && Find("DialoguePanel").activeSelf && Time.timeScale == 0);
		Assert.False(Get<MainMenu>("Scripts").isMenu);
		game.Do("button FollowMe");
		Assert.False(Get<Dialogues>("Scripts").isDialogue || Find("DialoguePanel").activeSelf);
		Assert.Equal(1, Time.timeScale);
		game.Do("go FirstSpawn", "wait 20");
		Assert.Equal(5, person.peopleMode);
		// After 20 seconds of following, the person is in mode 5 and within 1 to 3.6 units of the
		// player.
		Assert.InRange(Vector3.Distance(person.transform.position, Find("Player").transform.position), 1, 3.6f);
		game.Do("go People", "press E", "button CloseDialogue");
		// Closing a dialogue has to undo its pause.
		Assert.False(Get<Pause>("Scripts").isPause);
	}

	[Fact]
	public void TheWaterTapTurnsItsJetOnAndOff()
	{
		using var game = new Game();
		game.Do("go WaterTap", "press E");
		Assert.True(Find("WaterJet").activeSelf);
		game.Do("press E");
		Assert.False(Find("WaterJet").activeSelf);
	}

	[Fact]
	public void TheHouseTurnsTheDaySoundDownInsideAndUpOutsideWithAVoiceLine()
	{
		using var game = new Game();
		var day = Get<AudioSource>("Scripts");
		game.Do("go House");
		// The day sound's volume is 0.1 inside the house and 0.3 outside.
		Assert.Equal(0.1f, day.volume);
		game.Do("go FirstSpawn");
		Assert.Equal(0.3f, day.volume);
		game.Do("wait 3.1");
		// The voice line follows about 3 seconds after the player steps outside.
		Assert.Contains("WhatADay", game.Sounds);
	}

	[Fact]
	public void PeopleAppearFarAwayUpToTheMaximumWalkAndVanishPastOneHundred()
	{
		using var game = new Game();
		game.Do("wait 3");
		var people = GameObject.FindGameObjectsWithTag("People");
		// With the shipped settings, the spawner has reached 6 people after 3 seconds, each 50 to
		// 100 units from the origin.
		Assert.Equal(6, people.Length);
		Assert.All(people, p => Assert.InRange(p.transform.position.magnitude, 50, 100));
		var start = people[0].transform.position;
		game.Do("wait 1");
		Assert.True(start != people[0].transform.position);
		Get<PeopleSpawner>("Scripts").maxPeople = 0;
		// Spawning is stopped and the player moved 500 units away, so every person is past 100
		// units and is removed within 0.1 seconds.
		Find("Player").transform.position = new Vector3(0, 0, 500);
		game.Do("wait 0.1");
		Assert.Empty(GameObject.FindGameObjectsWithTag("People"));
	}

	[Fact]
	public void HurtPeopleReactByTheirType()
	{
		using var game = new Game();
		var civilian = game.Person(1);
		civilian.HitMe(10, true, false, Find("Player"));
		// A hurt civilian (type 1) switches to mode 2.
		Assert.Equal(2, civilian.peopleMode);
		var tough = game.Person(2);
		game.Do("go Body");
		tough.HitMe(10, true, false, Find("Player"));
		// A hurt type 2 person switches to mode 3 and heads for the attacker, then after 3 seconds
		// reaches mode 4 and has hurt the player.
		Assert.Equal((3, "Player"), (tough.peopleMode, tough.destObj.name));
		game.Do("wait 3");
		Assert.Equal(4, tough.peopleMode);
		Assert.True(Player.playerHealth < 100);
		var cop = game.Person(3);
		// A cop spawned at this point already targets the player in mode 3.
		Assert.Equal((3, "Player"), (cop.peopleMode, cop.destObj.name));
	}

	[Fact]
	public void AStrongBlowKnocksAPersonDownAndTheyGetUp()
	{
		using var game = new Game();
		var person = game.Person(1);
		Assert.True(person.peopleBody.GetComponent<Rigidbody>().isKinematic);
		// The car is set onto the person for one frame as the blow, then moved away before the
		// checks so that it does not hit again.
		Find("Car").transform.position = person.transform.position;
		game.Do("wait 0.02");
		Find("Car").transform.position = new Vector3(70, 0.5f, 0);
		Assert.True(person.GetComponent<RagdollHelper>().ragdolled);
		Assert.False(person.GetComponent<Animator>().enabled);
		// The person is up again 1.5 seconds later, and after another 1.5 seconds their
		// NavMeshAgent is moving again.
		game.Do("wait 1.5");
		Assert.False(person.GetComponent<RagdollHelper>().ragdolled);
		game.Do("wait 1.5");
		Assert.False(person.GetComponent<NavMeshAgent>().isStopped);
	}

	[Fact]
	public void AKilledPersonDropsMoneyRaisesTheWantedLevelAndIsGoneAfter35Seconds()
	{
		using var game = new Game();
		// A kill with no attacker does not raise the wanted level.
		game.Person(1).HitMe(100, true, false, null);
		Assert.Equal(0, Player.GetWantedLevel());
		var person = game.Person(1);
		int money = Engine.Scene.Count(g => g.name == "Money(Clone)");
		person.HitMe(100, true, false, Find("Player"));
		game.Do("wait 0.1");
		Assert.True(person.isDead);
		Assert.False(person.GetComponent<Animator>().enabled || person.GetComponent<Collider>().enabled);
		// A kill drops between 0 and 2 money objects.
		Assert.InRange(Engine.Scene.Count(g => g.name == "Money(Clone)") - money, 0, 2);
		Assert.Equal("1/4", Text("Wanted"));
		game.Do("wait 35");
		// Unity's bool conversion is false once the object has been destroyed, 35 seconds after
		// death.
		Assert.False(person);
	}

	/// <summary>
	/// Points map to levels: 10 points give level 1 with 1 cop, 11 give level 2 with 3 cops, 31
	/// give level 3 with 7, and 81 give level 4 with 12. The cops are counted 5.1 seconds after the
	/// points are added.
	/// </summary>
	[Theory]
	[InlineData(10, 1, 1)]
	[InlineData(11, 2, 3)]
	[InlineData(31, 3, 7)]
	[InlineData(81, 4, 12)]
	public void WantedPointsSetTheLevelAndThePoliceSendCops(int points, int level, int cops)
	{
		using var game = new Game();
		Get<PeopleSpawner>("Scripts").maxPeople = 0;
		Player.WantedUp(points);
		game.Do("wait 5.1");
		Assert.Equal(level + "/4", Text("Wanted"));
		Assert.Equal(cops, Cops);
	}

	[Fact]
	public void CopsRunAtThePlayerAndBeatHim()
	{
		using var game = new Game();
		Get<PeopleSpawner>("Scripts").maxPeople = 0;
		// 5 points bring exactly one cop, which Single relies on.
		Player.WantedUp(5);
		game.Do("wait 5.1");
		var cop = GameObject.FindGameObjectsWithTag("People").Single(p => p.GetComponent<People>().peopleType == 3).transform;
		// The player is put 10 units from the cop. Within 5 seconds, the cop has to close to 3
		// units and hurt the player.
		Find("Player").transform.position = cop.position + new Vector3(0, 0, 10);
		game.Do("wait 5");
		Assert.InRange(Vector3.Distance(cop.position, Find("Player").transform.position), 0, 3);
		Assert.True(Player.playerHealth < 100);
	}

	[Fact]
	public void DeathFadesAndRespawnsAtTheStart()
	{
		using var game = new Game();
		Find("Player").transform.position = new Vector3(30, 0, 0);
		Player.Damage(500, Vector3.forward);
		Assert.Equal("0%", Text("Health"));
		// On death, the camera is unparented from the player.
		Assert.Null(Find("MainCamera").transform.parent);
		game.Do("wait 4");
		// At 4 seconds, the fade layer is full and the sound is turned down below 0.3.
		Assert.InRange(GUI.drawn[0].alpha, 0.9f, 1.1f);
		Assert.True(AudioListener.volume < 0.3f);
		// The respawn comes by 8.3 seconds: health and wanted level reset, the player is back at
		// the origin and the camera is on the player again.
		game.Do("wait 4.3");
		Assert.Equal(("100%", "0/4"), (Text("Health"), Text("Wanted")));
		Assert.True(Find("Player").transform.position == Vector3.zero);
		Assert.Equal(Find("Player").transform, Find("MainCamera").transform.parent);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void DeathWhenWantedServesAPrisonTermBehindTheLockedDoor()
	{
		using var game = new Game();
		Get<PeopleSpawner>("Scripts").maxPeople = 0;
		Player.WantedUp(5);
		game.Do("wait 0.1");
		Player.Damage(500, Vector3.forward);
		// Dying while wanted sends the player to PrisonSpawn instead of the origin, and the police
		// are cleared.
		game.Do("wait 8.3");
		Assert.True(Find("Player").transform.position == Find("PrisonSpawn").transform.position);
		Assert.EndsWith(" Days", Text("Prison"));
		Assert.Equal(("100%", "0/4", 0), (Text("Health"), Text("Wanted"), Cops));
		game.Do("go PrisonDoor", "press E", "wait 1");
		// The prison door stays locked while the term runs.
		Assert.Equal(0, Find("PrisonDoor").transform.localRotation.y);
		// By 32 more seconds, the term has reached "0 Days" and the door has unlocked with the
		// PrisonOpen sound.
		game.Do("wait 32");
		Assert.Equal("0 Days", Text("Prison"));
		Assert.Contains("PrisonOpen", game.Sounds);
		game.Do("go PrisonDoor", "press E", "wait 2");
		Assert.True(Find("PrisonDoor").transform.localRotation.y > 0.6f);
	}

	[Fact]
	public void GlassPanesStartWholeWithTheirPiecesHidden()
	{
		using var game = new Game();
		Assert.True(Get<Renderer>("Glass").enabled);
		// Every piece collider is convex and its renderer is off until the glass breaks.
		Assert.All(Find("Holder").GetComponentsInChildren<MeshCollider>(), c => Assert.True(c.convex && !c.GetComponent<Renderer>().enabled));
	}

	[Fact]
	public void TheWindTowerAndTheFloppyDiskTurn()
	{
		using var game = new Game();
		game.Do("wait 1");
		// One second of turning gives rotation z values of 0.08 to 0.1 for the tower and 0.2 to
		// 0.24 for the disk.
		Assert.InRange(Find("WindTower").transform.rotation.z, 0.08f, 0.1f);
		Assert.InRange(Find("FloppyDisk").transform.rotation.z, 0.2f, 0.24f);
	}

	[Fact]
	public void TheWheelSpinsUpEitherWayAndItsMotionReachesTheMaterial()
	{
		using var game = new Game();
		game.Do("go Wheel", "hold UpArrow", "wait 2");
		// The "inspect" command returns the object's material values as text. Two seconds of
		// UpArrow bring _MotionAmount to 0.25.
		Assert.Contains("_MotionAmount=0.25", game.Do("inspect Wheel"));
		game.Do("release UpArrow", "hold DownArrow", "wait 3");
		Assert.Contains("_MotionAmount=-0.25", game.Do("inspect Wheel"));
		game.Do("release DownArrow", "wait 2");
		// After release, the value settles at 0.00, printed with either sign.
		Assert.Matches("_MotionAmount=-?0.00", game.Do("inspect Wheel"));
	}

	[Fact]
	public void TheMaterialFactoryKeepsOneMaterialPerShaderUntilDisposed()
	{
		// No town is needed, so StartGame is not pressed.
		using var game = new Game(town: false);
		// Constructing the Shader makes it available for the factory to find by name.
		new Shader("Hidden/Post FX/Bloom");
		var factory = new MaterialFactory();
		var bloom = factory.Get("Hidden/Post FX/Bloom");
		Assert.Equal("PostFX - Bloom", bloom.name);
		// A second Get for the same shader returns the same material instance.
		Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
		Assert.Equal("PostFX - Standard", factory.Get("Standard").name);
		// A shader name that cannot be found throws ArgumentException.
		Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));
		factory.Dispose();
		game.Do("wait 0.02");
		// Dispose destroys the cached materials once a frame has passed. A later Get then creates
		// a new material.
		Assert.False(bloom);
		Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
	}
}
