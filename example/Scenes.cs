/*
 * Builds each scene in code when it is loaded; Register maps "MainMenu" to the menu builder and
 * both "Town" and "Town 6" to the same town builder. A builder creates tagged GameObjects, adds
 * components and fills their public fields, so scripts hold the references a scene file would give
 * them and find each other by the tags set here, such as Scripts, Player and MainCamera. Objects
 * made with Prefab stay out of Engine.Scene until Instantiate copies them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;

// The scenes, built in code as the scene files would hold them: objects, tags, components and
// their wiring. Art, sounds, sprites and textures are blank placeholders with names.
public static class Scenes
{
	public static void Register()
	{
		SceneManager.Register("MainMenu", MainMenuScene);
		SceneManager.Register("Town", Town);
		SceneManager.Register("Town 6", Town);
		new Shader("Standard");
	}

	/// <summary>
	/// The tag is set before parenting, and x, y, z are local to the parent: Hands at (0, -0.3,
	/// 0.5) sits under the camera and moves with it. With no parent they are world coordinates.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger = false)
	{
		var box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		var t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip(n)).ToArray();

	/// <summary>
	/// Reuses the object's Animator if it has one, so one object can take several clips. Each clip
	/// carries the parameter, length and event names given.
	/// </summary>
	static Animator Clip(GameObject g, string name, string parameter, float length, params string[] events)
	{
		var animator = g.GetComponent<Animator>() ?? g.AddComponent<Animator>();
		animator.clips.Add(new AnimationClip { name = name, parameter = parameter, length = length, events = events });
		return animator;
	}

	/// <summary>
	/// Engine.Scene leaves out every object whose root is a prefab, so neither scripts nor commands
	/// find this object or its children until a copy is made.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged")
	{
		var g = Obj(name, tag: tag);
		Engine.MakePrefab(g);
		return g;
	}

	static void MainMenuScene()
	{
		var scripts = Obj("Scripts", tag: "Scripts");
		scripts.AddComponent<ScreenFade>();
		scripts.AddComponent<Pause>();
		Menu(scripts.AddComponent<MainMenu>(), false);
	}

	// The menu canvas: its panels list their buttons, each named for the method it calls.
	static void Menu(MainMenu menu, bool inTown)
	{
		// The label texts list the MainMenu methods that the button command can call. The canvas,
		// panels, sliders and texts go into MainMenu's fields.
		var canvas = menu.menuCanvas = Obj("MenuCanvas");
		menu.mainPanel = Obj("MainPanel", canvas);
		Label("MainButtons", menu.mainPanel, inTown ? "BackToGame ToSave ToLoad ToOptions ToMainMenu ExitGame" : "StartGame ToLoad ToOptions ExitGame");
		menu.optionsPanel = Obj("OptionsPanel", canvas);
		// 'slider Mouse|Volume|Quality' names the objects for the slider command; the other words
		// are button methods.
		Label("OptionsButtons", menu.optionsPanel, "slider Mouse|Volume|Quality, LeftResolution RightResolution SaveOptions ToMain");
		menu.mouseSlider = Obj("Mouse", menu.optionsPanel);
		menu.volumeSlider = Obj("Volume", menu.optionsPanel);
		menu.qualitySlider = Obj("Quality", menu.optionsPanel);
		foreach (var slider in new[] { menu.mouseSlider, menu.volumeSlider, menu.qualitySlider })
			slider.AddComponent<Slider>();
		menu.resText = Label("Resolution", menu.optionsPanel);
		menu.loadPanel = Obj("LoadPanel", canvas);
		Label("LoadButtons", menu.loadPanel, "LoadGame 1|2|3 ToMain");
		menu.load1Text = Label("Load1", menu.loadPanel);
		menu.load2Text = Label("Load2", menu.loadPanel);
		menu.load3Text = Label("Load3", menu.loadPanel);
		if (!inTown) return;
		menu.savePanel = Obj("SavePanel", canvas);
		Label("SaveButtons", menu.savePanel, "SaveGame 1|2|3 ToMain");
		menu.save1Text = Label("Save1", menu.savePanel);
		menu.save2Text = Label("Save2", menu.savePanel);
		menu.save3Text = Label("Save3", menu.savePanel);
	}

	static void Town()
	{
		// Scripts holds the global scripts. The button command sends its messages here, and other
		// scripts find it by its tag.
		var scripts = Obj("Scripts", tag: "Scripts");
		var day = scripts.AddComponent<AudioSource>();
		scripts.AddComponent<ScreenFade>();
		var menu = scripts.AddComponent<MainMenu>();
		var pause = scripts.AddComponent<Pause>();
		var player = scripts.AddComponent<PlayerParams>();
		var weapons = scripts.AddComponent<Weapons>();
		var spawner = scripts.AddComponent<PeopleSpawner>();
		scripts.AddComponent<TestRecoil>();
		var dialogues = scripts.AddComponent<Dialogues>();
		day.clip = new AudioClip("Day");
		day.volume = 0.3f;
		day.Play();

		// The camera is a child of the player so it follows the body, and the hands below it
		// follow the view.
		var body = Obj("Player", tag: "Player");
		body.AddComponent<CharacterController>();
		body.AddComponent<FirstPersonController>();
		var cam = Obj("MainCamera", body, tag: "MainCamera");
		// Named so that, if drawn through GUI, show lists it as 'Hint' rather than '64x64
		// texture'.
		cam.AddComponent<Toggler>().toggler = new Texture2D(64, 64) { name = "Hint" };
		cam.AddComponent<PostProcessingBehaviour>();
		// These effects start off. DoorTrigger turns UltimateOrbitCamera on while the player is in
		// the car.
		cam.AddComponent<Blur>().enabled = false;
		cam.AddComponent<MotionBlur>().enabled = false;
		cam.AddComponent<VignetteAndChromaticAberration>().enabled = false;
		cam.AddComponent<UltimateOrbitCamera>().enabled = false;
		Box(cam, 0.5f, 0.5f, 0.5f, true);
		cam.AddComponent<Rigidbody>().isKinematic = true;
		menu.player = pause.player = body;
		menu.mainCamera = pause.mainCamera = cam;

		// The HUD and the menu
		var hud = menu.guiCanvas = Obj("HUDCanvas");
		player.healthText = Label("Health", hud, "100%");
		player.wantedText = Label("Wanted", hud);
		player.moneyText = Label("Money", hud);
		player.prisonText = Label("Prison", hud);
		// One Ammo text is shared by Weapons, every Gun and the toy ball hand.
		var ammo = weapons.ammoText = Label("Ammo", hud);
		weapons.gunSprite = Obj("WeaponIcon", hud).AddComponent<Image>();
		dialogues.dialoguePanel = Obj("DialoguePanel", hud);
		// The question lists the two Dialogues methods a reply can call. The panel stays hidden
		// until OpenDialogue shows it.
		Label("Question", dialogues.dialoguePanel, "Hi! What do you want? (FollowMe, CloseDialogue)");
		dialogues.dialoguePanel.SetActive(false);
		Menu(menu, true);

		// Prefabs
		var blood = Prefab("Blood");
		var hitEffect = Prefab("HitEffect");
		// The Money prefab has the same tag, script and box as the two pickups placed below.
		// People carry it through their money field.
		var money = Prefab("Money", "Money");
		money.AddComponent<Money>();
		money.AddComponent<Rigidbody>();
		Box(money, 0.3f, 0.1f, 0.3f);
		var toy = Prefab("ToyBall");
		toy.AddComponent<Rigidbody>();
		Box(toy, 0.2f, 0.2f, 0.2f);
		var pee = weapons.yellowSystem = Prefab("Pee");
		pee.AddComponent<ParticleSystem>();
		pee.AddComponent<Yellow>();
		weapons.spitSystem = Prefab("Spit");
		weapons.spitSystem.AddComponent<ParticleSystem>();
		// At most six people. The single person prefab and the cop are both built by Person around
		// the Money prefab.
		spawner.maxPeople = 6;
		spawner.people = new[] { Person("Person", money) };
		spawner.cop = Person("Cop", money);

		// The weapons in the hands
		var hands = Obj("Hands", cam, 0, -0.3f, 0.5f);
		hands.AddComponent<GunShake>();
		// Melee damage is 20 for a slap and 50 for the knife.
		weapons.hands = Hand("HandsSlap", hands, 20);
		weapons.handsKnife = Hand("Knife", hands, 50);
		// The arguments after the name are power, magazine size, reserve and automatic fire. The
		// revolver has 25 power, 6 rounds loaded and 24 in reserve, and only the AK is automatic.
		weapons.handsRevolver = Gun("Revolver", hands, 25, 6, 24, false, blood, hitEffect, ammo);
		weapons.handsAK = Gun("AK", hands, 15, 30, 90, true, blood, hitEffect, ammo);
		weapons.handsShotgun = Gun("Shotgun", hands, 40, 8, 24, false, blood, hitEffect, ammo);
		weapons.handsPistol = Gun("Pistol", hands, 15, 12, 48, false, blood, hitEffect, ammo);
		var balls = weapons.handsGrenade = Obj("ToyBalls", hands);
		var ball = balls.AddComponent<HandsBall>();
		ball.handsToy = Obj("HandBall", balls);
		ball.handsToy.AddComponent<Renderer>();
		ball.newToy = toy;
		ball.ballCount = 0;
		ball.ammoText = ammo;
		Clip(balls, "Drop", "isDrop", 0.5f, "DropToy", "RendererOn");
		var bottle = weapons.handsBottle = Obj("Bottle", hands);
		bottle.AddComponent<AudioSource>();
		var beer = bottle.AddComponent<HandBeer>();
		beer.drunk = new AudioClip("Gulp");
		beer.beerBurp = new AudioClip("BeerBurp");
		Clip(bottle, "Drink", "isDrunk", 1.5f, "PlayDrunk", "PlayBurp");
		var toyPistol = weapons.handsToyPistol = Obj("ToyPistol", hands);
		toyPistol.AddComponent<AudioSource>();
		toyPistol.AddComponent<ToyPistol>().toyShot = new AudioClip("ToyShot");
		weapons.handsChicken = Obj("Chicken", hands);
		weapons.funSound = Clips("Fun1", "Fun2");
		weapons.spit = new AudioClip("SpitSound");
		// The sprites are handed out by index below, so inserting a name shifts every later icon.
		// Each sprite is named after its entry plus 'Icon'.
		string[] icons = { "Facehugger", "Hands", "Revolver", "AK", "Shotgun", "Knife", "Pistol", "ToyBalls", "Shorts", "Bottle", "ToyPistol", "Spit", "Chicken" };
		var sprites = icons.Select(n => new Sprite(n + "Icon")).ToArray();
		weapons.faceIco = sprites[0]; weapons.handIco = sprites[1]; weapons.revolverIco = sprites[2]; weapons.akIco = sprites[3];
		weapons.shotgunIco = sprites[4]; weapons.knifeIco = sprites[5]; weapons.pistolIco = sprites[6]; weapons.grenadeIco = sprites[7];
		weapons.shortsIco = sprites[8]; weapons.bottleIco = sprites[9]; weapons.toyPistolIco = sprites[10]; weapons.spitIco = sprites[11];
		weapons.chickenlIco = sprites[12];

		// The spawns, the prison and the people's nodes
		player.firstSpawn = Obj("FirstSpawn").transform;
		// The prison spawn lies 3 units past the prison door at z = -37.
		player.prisonSpawn = Obj("PrisonSpawn", null, 0, 0, -40).transform;
		var prisonDoor = player.prisonDoor = Obj("PrisonDoor", null, 0, 1, -37, "Door");
		prisonDoor.AddComponent<Door>();
		Box(prisonDoor, 1, 2, 0.2f);
		player.prisonAudio = prisonDoor.AddComponent<AudioSource>();
		player.prisonOpen = new AudioClip("PrisonOpen");
		// Eight nodes on a circle of radius 70, 0.785 rad (about 45 degrees) apart. Node 0 is at
		// (70, 0, 0), where the car is parked, and node 2 is near (0, 0, 70).
		for (int i = 0; i < 8; i++)
			Obj("PeopleNode", null, 70 * Mathf.Cos(i * 0.785f), 0, 70 * Mathf.Sin(i * 0.785f), "PeopleNode");

		// The gun trader and what he sells
		Obj("GunTrader", null, 10, 0, 12, "GunTrader").AddComponent<GunTrader>();
		// A stand's weapon number is its index plus 2, which lines up with the icon order above:
		// Revolver 2, AK 3, Balls 7, ToyPistol 10. The empty entry leaves number 8 (Shorts)
		// without a stand and keeps the later numbers in place.
		string[] forSale = { "Revolver", "AK", "Shotgun", "Knife", "Pistol", "Balls", "", "Bottle", "ToyPistol" };
		for (int i = 0; i < forSale.Length; i++)
			if (forSale[i] != "")
			{
				var gun = Obj(forSale[i] + "ForSale", null, 10 + i, 1, 10);
				gun.AddComponent<GunForSell>().weap = i + 2;
				Box(gun, 0.4f, 0.4f, 0.4f);
			}
		// Two loose Money pickups at (5, 1, 5) and (6, 1, 5). Box returns the collider, whose
		// object takes the Money script.
		for (int i = 0; i < 2; i++)
			Box(Obj("Money", null, 5 + i, 1, 5, "Money"), 0.3f, 0.1f, 0.3f).gameObject.AddComponent<Money>();

		// Things to use
		var microwave = Obj("Microwave", null, -10, 1, 10).AddComponent<Microwave>();
		microwave.gameObject.AddComponent<AudioSource>();
		microwave.mwText = Label("MicrowaveTime", microwave.gameObject);
		microwave.beep = new AudioClip("Beep");
		microwave.noise = new AudioClip("MicrowaveNoise");
		microwave.finish = new AudioClip("MicrowaveFinish");
		// Each button is tagged with its own name and placed 0.4 apart on the microwave's front.
		// Its index picks the script, which points back at the microwave.
		string[] buttons = { "MWLeft", "MWRight", "MWPlay", "MWStop" };
		for (int i = 0; i < buttons.Length; i++)
		{
			var button = Obj(buttons[i], microwave.gameObject, 0.4f * i, 0, -0.3f, buttons[i]);
			Box(button, 0.2f, 0.2f, 0.1f);
			if (i == 0) button.AddComponent<MWLeft>().microwave = microwave;
			if (i == 1) button.AddComponent<MWRight>().microwave = microwave;
			if (i == 2) button.AddComponent<MWPlay>().microwave = microwave;
			if (i == 3) button.AddComponent<MWStop>().microwave = microwave;
		}

		var tv = Obj("TV", null, -20, 1, 10).AddComponent<TVSet>();
		tv.gameObject.AddComponent<AudioSource>();
		Box(tv.gameObject, 1, 0.7f, 0.2f);
		tv.renderer = Obj("Screen", tv.gameObject).AddComponent<Renderer>();
		tv.renderer.material = new Material(Shader.Find("Standard"));
		tv.movTexture = new MovieTexture { name = "Movie", audioClip = new AudioClip("MovieSound") };

		var door = Obj("Door", null, -30, 1, 10, "Door");
		door.AddComponent<Door>();
		Box(door, 1, 2, 0.2f);

		var rollDoor = Obj("RollDoor", null, -40, 1, 14);
		// The roll door stands 4 units past its trigger, a 4-unit trigger cube that lists it in
		// rollDoors.
		rollDoor.AddComponent<RollDoor>().zOffset = 3;
		Box(rollDoor, 3, 2, 0.2f);
		var rollTrigger = Obj("RollDoorTrigger", null, -40, 1, 10);
		Box(rollTrigger, 4, 4, 4, true);
		rollTrigger.AddComponent<RollDoorTrigger>().rollDoors = new[] { rollDoor };

		var house = Obj("House", null, -50, 1, 10).AddComponent<HouseTrigger>();
		Box(house.gameObject, 6, 4, 6, true);
		house.dayAudio = day;
		house.watADay = new AudioClip("WhatADay");

		var glass = Obj("Glass", null, -60, 1, 10);
		glass.AddComponent<Renderer>();
		glass.AddComponent<GlassManager>();
		var holder = Obj("Holder", glass);
		for (int i = -1; i <= 1; i++)
		{
			var piece = Obj("GlassPiece", holder, 0.6f * i, 0, 0, "GlassPiece");
			piece.AddComponent<Renderer>();
			piece.AddComponent<MeshCollider>().size = new Vector3(0.6f, 1, 0.05f);
			piece.AddComponent<Rigidbody>().isKinematic = true;
		}

		var terminal = Obj("Terminal", null, -70, 1, 10, "Terminal");
		Box(terminal, 0.5f, 1, 0.5f);
		// Three pins in a row at x = -71, -70 and -69, z = 16. Bowling records where they stand
		// when it starts and puts them back on PinsReset.
		var pins = terminal.AddComponent<Bowling>().pins = new GameObject[3];
		for (int i = 0; i < pins.Length; i++)
		{
			pins[i] = Obj("Pin", null, -71 + i, 1, 16);
			pins[i].AddComponent<Rigidbody>();
			Box(pins[i], 0.2f, 0.6f, 0.2f);
		}

		var tap = Obj("WaterTap", null, -80, 1, 10, "WaterTap");
		Box(tap, 0.3f, 0.3f, 0.3f);
		var jet = tap.AddComponent<WaterTap>().waterJet = Obj("WaterJet", tap, 0, -0.3f, 0);
		jet.SetActive(false);

		var floppy = Obj("FloppyDisk", null, -90, 1, 10, "FloppyDisk");
		floppy.AddComponent<FloppyDisk>();
		Box(floppy, 0.3f, 0.3f, 0.05f);

		// The car is parked at a people's node: people who walk into it are knocked down.
		var car = Obj("Car", null, 70, 0.5f, 0, "Car");
		// The car's box is a trigger and its Rigidbody is kinematic, so physics does not move it.
		// Its door is a separate solid box tagged DoorTrigger, 1.2 units behind the car's centre.
		Box(car, 3, 1.5f, 2, true);
		car.AddComponent<Rigidbody>().isKinematic = true;
		var carDoor = Obj("CarDoor", car, 0, 0, -1.2f, "DoorTrigger");
		Box(carDoor, 0.5f, 1, 0.3f);
		carDoor.AddComponent<DoorTrigger>().car = car;

		Obj("WindTower", null, -110, 5, 10).AddComponent<WindTower>();
		var wheel = Obj("Wheel", null, -120, 1, 10);
		wheel.AddComponent<Rigidbody>();
		var spin = wheel.AddComponent<ExampleWheelController>();
		spin.acceleration = 200;
		spin.motionVectorRenderer = wheel.AddComponent<Renderer>();
		spin.motionVectorRenderer.material = new Material(Shader.Find("Standard"));
	}

	/// <summary>
	/// The sound names come from the weapon name, as 'KnifeHit' and 'KnifeSwing'. Every hand weapon
	/// uses a Slap clip of length 0.2.
	/// </summary>
	static GameObject Hand(string name, GameObject hands, float damage)
	{
		var g = Obj(name, hands);
		g.AddComponent<AudioSource>();
		var hand = g.AddComponent<Hand>();
		hand.damage = damage;
		hand.slap = new AudioClip(name + "Hit");
		hand.attack = new AudioClip(name + "Swing");
		Clip(g, "Slap", "isSlap", 0.2f, "PlayAttack", "PlaySlap");
		return g;
	}

	/// <summary>
	/// Each gun has its own shot clip, as 'AKShot'. The trigger and magazine sounds and the Reload
	/// clip are the same for every gun.
	/// </summary>
	static GameObject Gun(string name, GameObject hands, int power, int magazine, int reserve, bool automatic, GameObject blood, GameObject hitEffect, Text ammo)
	{
		var g = Obj(name, hands);
		g.AddComponent<AudioSource>();
		var gun = g.AddComponent<Gun>();
		gun.gunPower = power;
		gun.ammoNowMax = magazine;
		gun.ammoAllMax = reserve;
		gun.isAutomatic = automatic;
		gun.blood = blood;
		gun.hitParticle = hitEffect;
		gun.ammoText = ammo;
		gun.shot = new AudioClip(name + "Shot");
		gun.trigger = new AudioClip("TriggerClick");
		gun.magazineOut = new AudioClip("MagazineOut");
		gun.magazineIn = new AudioClip("MagazineIn");
		Clip(g, "Reload", "isReload", 1.5f, "MagazineOut", "MagazineIn", "ReloadEnd");
		return g;
	}

	// A person: the People collider at the root, the HitBox body above it, and the trigger boxes
	// of a leg and a hand.
	static GameObject Person(string name, GameObject money)
	{
		// When the prefab is copied, Instantiate points the copy's fields at the copy's children,
		// such as peopleBody and the trigger boxes, while the Money prefab and the clips stay
		// shared.
		var root = Prefab(name, "People");
		var people = root.AddComponent<People>();
		root.AddComponent<NavMeshAgent>();
		Clip(root, "Hit", "isHit", 1, "Hook", "PlayerDamage", "EndAttack");
		root.AddComponent<AudioSource>();
		root.AddComponent<RagdollHelper>();
		Box(root, 1, 0.5f, 1);
		var body = people.peopleBody = Obj("Body", root, 0, 1.5f, 0, "HitBox");
		body.AddComponent<HitBox>();
		body.AddComponent<Rigidbody>();
		Box(body, 0.6f, 2, 0.6f);
		people.legTriggerBox = Obj("Leg", root, 0, 0.5f, 0.5f);
		people.handTriggerBox = Obj("Fist", root, 0, 1.8f, 0.6f);
		foreach (var box in new[] { people.legTriggerBox, people.handTriggerBox })
		{
			box.AddComponent<AudioSource>();
			box.AddComponent<TriggerBox>().punches = Clips("Punch");
		}
		people.money = money;
		people.punches = Clips("Punch1", "Punch2");
		people.screams = Clips("Scream1", "Scream2");
		people.policeScreams = Clips("PoliceStop");
		people.laughs = Clips("Laugh1", "Laugh2");
		return root;
	}
}
