/*
 * Checks weapon switching, firing, reloading, the trader and money pickups by scripting input
 * through Game.Do and reading the Weapons, Gun and PlayerParams components. Arm buys a weapon and
 * switches to the last owned slot, and Person clears the town down to one spawned person, so "go
 * Body" aims at that person alone. Game.Do clears Sounds before it runs, so each sound check sees
 * only the commands of the latest call. Presses that must each fire are separated by waits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Game;

// Jobs 8-20: the weapons, the trade and the money.
public class WeaponTests
{
	static Weapons Weapons => Get<Weapons>("Scripts");
	/// <summary>
	/// The Gun is looked up again on each access, so it reflects the current scene.
	/// </summary>
	static Gun Pistol => Get<Gun>("Pistol");

	// Buys the weapon for sale, with enough money, and takes it in hand.
	static void Arm(Game game, string forSale, int times = 1)
	{
		// 1000 money is enough for any purchase these tests make, so a buy never fails for lack of
		// money.
		Player.playerMoney = 1000;
		game.Do("go " + forSale);
		// Each E press is one purchase. The toy balls test passes 2 to hold two balls.
		for (int i = 0; i < times; i++) game.Do("press E");
		// Takes the last owned slot, which is where a newly bought weapon is expected to land (the
		// pistol's id 6 appears last in the owned list).
		Weapons.ChangeWeapon(Weapons.GetMyWeapons().Length - 1);
		game.Do("wait 0.1");
	}

	[Fact]
	public void TheWheelSwitchesWeaponsWrappingAtBothEnds()
	{
		using var game = new Game();
		// From slot 0, one step forward reaches the hands.
		game.Do("scroll 1");
		Assert.Equal("HandsIcon", Get<Image>("WeaponIcon").sprite.name);
		Assert.True(Find("HandsSlap").activeSelf);
		// Two steps back go from the hands to slot 0 and then wrap to the chicken at the far end.
		game.Do("scroll -1", "scroll -1");
		Assert.Equal("ChickenIcon", Get<Image>("WeaponIcon").sprite.name);
		Assert.True(Find("Chicken").activeSelf && !Find("HandsSlap").activeSelf);
		// One step forward from the last slot wraps back to slot 0.
		game.Do("scroll 1");
		Assert.Equal(0, Weapons.currWeapon);
		Arm(game, "PistolForSale");
		Assert.Equal("12 / 48", Text("Ammo"));
		// The pistol is now the last slot, so stepping forward wraps to the starting weapon and
		// its unlimited ammo text.
		game.Do("scroll 1");
		Assert.Equal("Over9000", Text("Ammo"));
	}

	[Fact]
	public void AGunShotHurtsAPersonAndUsesOneRound()
	{
		using var game = new Game();
		Arm(game, "PistolForSale");
		game.Person(1);
		game.Do("go Body", "press Mouse0", "wait 0.02");
		// One shot takes the magazine from 12 down to 11.
		Assert.Equal(11, Pistol.ammoNow);
		Assert.Contains("PistolShot", game.Sounds);
		Assert.Contains(game.Sounds, s => s.StartsWith("Scream"));
		Assert.Contains(Engine.Scene, g => g.name == "Blood(Clone)");
		Assert.Equal(20, Get<TestRecoil>("Scripts").recoilAccel);
		int blood = Engine.Scene.Count(g => g.name == "Blood(Clone)");
		game.Do("wait 0.2", "go Body");
		// A door is set 0.75 units from the body on its -z side. No new blood after the next shot
		// shows that the shot did not reach the body.
		Find("Door").transform.position = Find("Body").transform.position - Vector3.forward * 0.75f;
		game.Do("press Mouse0");
		Assert.Equal(blood, Engine.Scene.Count(g => g.name == "Blood(Clone)"));
	}

	[Fact]
	public void TheGunsPowerTimesTwoTimesTheHitBoxFactorKills()
	{
		using var game = new Game();
		Arm(game, "PistolForSale");
		var person = game.Person(1);
		// By the rule in the test's name, a factor of 0.5 makes each hit worth the gun's power
		// once. Six hits leave the person alive and the seventh kills.
		Find("Body").GetComponent<HitBox>().hitBoxFactor = 0.5f;
		for (int i = 0; i < 6; i++) game.Do("go Body", "press Mouse0", "wait 0.2");
		Assert.False(person.isDead);
		game.Do("go Body", "press Mouse0");
		Assert.True(person.isDead);
	}

	[Fact]
	public void AShotBreaksGlassPushesBodiesAndAnEmptyGunOnlyClicks()
	{
		using var game = new Game();
		Arm(game, "PistolForSale");
		game.Do("go Glass", "press Mouse0");
		// The whole pane hides, while its pieces in Holder show and are handed over to physics.
		Assert.False(Get<Renderer>("Glass").enabled);
		Assert.All(Find("Holder").GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));
		Assert.All(Find("Holder").GetComponentsInChildren<Rigidbody>(), b => Assert.False(b.isKinematic));
		game.Do("wait 0.2", "go Pin", "press Mouse0");
		Assert.Contains(Engine.Scene, g => g.name == "HitEffect(Clone)");
		Assert.Contains(Engine.Scene, g => g.name == "Pin" && g.GetComponent<Rigidbody>().velocity.z > 10);
		// An empty magazine must still produce a sound. Because Do clears Sounds, the list holding
		// exactly TriggerClick means nothing else played.
		Pistol.ammoNow = 0;
		game.Do("wait 0.2", "press Mouse0");
		Assert.Equal(new[] { "TriggerClick" }, game.Sounds);
	}

	[Fact]
	public void TheAKFiresWhileHeld()
	{
		using var game = new Game();
		Arm(game, "AKForSale");
		game.Do("hold Mouse0", "wait 1", "release Mouse0");
		// The number of rounds left after one second of holding the button shows that the AK kept
		// firing without further presses.
		Assert.InRange(Get<Gun>("AK").ammoNow, 20, 24);
	}

	[Fact]
	public void ReloadFillsTheMagazineFromTheReserveAfterTheClip()
	{
		using var game = new Game();
		Arm(game, "PistolForSale");
		// A full magazine does not reload, so no MagazineOut sound plays.
		game.Do("press R", "wait 1.6");
		Assert.DoesNotContain("MagazineOut", game.Sounds);
		Pistol.ammoNow = 2;
		Pistol.ammoAll = 5;
		game.Do("press R", "wait 1");
		// One second into the reload, nothing has moved yet. The rounds arrive only when the
		// reload ends, at about 1.6 seconds.
		Assert.Equal(2, Pistol.ammoNow);
		game.Do("wait 0.6");
		// The magazine has room for 12 - 2 = 10 rounds but the reserve holds only 5, so all 5 move
		// in: 7 in the magazine and 0 in reserve.
		Assert.Equal((7, 0), (Pistol.ammoNow, Pistol.ammoAll));
		Pistol.ammoNow = 1;
		game.Do("press R", "wait 1.6");
		// With the reserve at 0, a reload leaves the magazine as it was.
		Assert.Equal(1, Pistol.ammoNow);
	}

	[Fact]
	public void HandsAndKnifeHurtAPersonWithinTwoUnits()
	{
		using var game = new Game();
		game.Person(1);
		// The "scroll 1" selects the hands, as the wheel test shows.
		game.Do("scroll 1", "go Body", "press Mouse0", "wait 0.3");
		Assert.Contains("HandsSlapHit", game.Sounds);
		Assert.Contains(game.Sounds, s => s.StartsWith("Scream"));
		Arm(game, "KnifeForSale");
		var person = game.Person(2);
		// The type 2 person dies from two knife hits, 0.3 seconds apart.
		game.Do("go Body", "press Mouse0", "wait 0.3", "go Body", "press Mouse0", "wait 0.3");
		Assert.True(person.isDead);
	}

	[Fact]
	public void BeerMakesThePlayerDrunkForAWhileAndHurts()
	{
		using var game = new Game();
		Arm(game, "BottleForSale");
		game.Do("press Mouse0", "wait 2.5");
		Assert.Contains("BeerBurp", game.Sounds);
		// Drinking takes health from 100 down to between 55 and 75.
		Assert.InRange(Player.playerHealth, 55, 75);
		Assert.True(Get<FirstPersonController>("Player").drunk && Get<MotionBlur>("MainCamera").enabled && Get<VignetteAndChromaticAberration>("MainCamera").enabled);
		// After 10 more seconds, every drunk effect is gone.
		game.Do("wait 10");
		Assert.False(Get<FirstPersonController>("Player").drunk || Get<MotionBlur>("MainCamera").enabled || Get<VignetteAndChromaticAberration>("MainCamera").enabled);
	}

	[Fact]
	public void TheLastToyBallTakesTheWeaponAwayAndTheFacehuggerIsBack()
	{
		using var game = new Game();
		Arm(game, "BallsForSale", 2);
		Assert.Equal(2, Get<HandsBall>("ToyBalls").ballCount);
		game.Do("press Mouse0", "wait 0.6");
		Assert.Equal("1", Text("Ammo"));
		Assert.Single(Engine.Scene, g => g.name == "ToyBall(Clone)");
		game.Do("press Mouse0", "wait 0.6");
		// Throwing the last ball removes weapon 7 from the owned list and falls back to slot 0.
		Assert.DoesNotContain(7, Weapons.GetMyWeapons());
		Assert.Equal(0, Weapons.currWeapon);
		Assert.Equal("FacehuggerIcon", Get<Image>("WeaponIcon").sprite.name);
		game.Do("press Mouse1");
		Assert.Contains(game.Sounds, s => s.StartsWith("Fun"));
	}

	[Fact]
	public void TheToyPistolMakesPeopleNearbyReactAtMostOnceIn08Seconds()
	{
		using var game = new Game();
		Arm(game, "ToyPistolForSale");
		game.Person(1);
		// The second press comes 0.3 seconds after the first, inside the 0.8-second limit, so only
		// one ToyShot plays.
		game.Do("go Body", "press Mouse0", "wait 0.3", "press Mouse0", "wait 1.2");
		Assert.Single(game.Sounds, "ToyShot");
		Assert.Contains(game.Sounds, s => s.StartsWith("Laugh") || s.StartsWith("Scream"));
	}

	[Fact]
	public void TheFacehuggersRightButtonMakesPeopleNearbyReact()
	{
		using var game = new Game();
		game.Person(1);
		game.Do("go Body", "press Mouse1", "wait 1.2");
		Assert.Contains(game.Sounds, s => s.StartsWith("Fun"));
		Assert.Contains(game.Sounds, s => s.StartsWith("Laugh") || s.StartsWith("Scream"));
	}

	[Fact]
	public void TheShortsStreamMakesAPersonItHitsReact()
	{
		using var game = new Game();
		game.Person(1);
		// Weapon slot 2 is taken here to be the shorts, as the test's name says.
		Weapons.ChangeWeapon(2);
		game.Do("go Body", "hold Mouse1", "wait 0.2", "release Mouse1");
		Assert.Contains(game.Sounds, s => s.StartsWith("Scream"));
	}

	[Fact]
	public void SpitComesOnceASecond()
	{
		using var game = new Game();
		Weapons.ChangeWeapon(3);
		// Both presses fall in the same moment, so the once-a-second limit allows only one spit.
		game.Do("press Mouse1", "press Mouse1");
		Assert.Single(game.Sounds, "SpitSound");
		Assert.Single(Engine.Scene, g => g.name == "Spit(Clone)");
		game.Do("wait 1", "press Mouse1");
		// After 1 second, the third press is allowed. Do cleared Sounds first, so the one
		// SpitSound here is a new one.
		Assert.Single(game.Sounds, "SpitSound");
	}

	[Fact]
	public void WalkingBobsTheHandsAndTheySettleWhenStopping()
	{
		using var game = new Game();
		var hands = Find("Hands").transform;
		Vector3 start = hands.localPosition;
		game.Do("hold W", "hold LeftShift", "wait 0.3");
		Assert.NotEqual(start, hands.localPosition);
		game.Do("release LeftShift", "release W", "wait 2");
		// Compared with == rather than Assert.Equal, so the hands only have to return to within
		// Unity's vector tolerance.
		Assert.True(start == hands.localPosition);
	}

	[Fact]
	public void TheTraderSellsOnlyForEnoughMoney()
	{
		using var game = new Game();
		game.Do("go RevolverForSale", "press E");
		// The player starts with 100 money, which is not enough for the revolver, so the money and
		// the five starting weapons stay as they were.
		Assert.Equal(100, Player.playerMoney);
		Assert.Equal(5, Weapons.GetMyWeapons().Length);
		game.Do("go PistolForSale", "press E", "wait 0.1");
		// The pistol costs exactly the 100 on hand, which leaves 0 money.
		Assert.Equal("0$", Text("Money"));
		Assert.Contains(6, Weapons.GetMyWeapons());
	}

	[Fact]
	public void AGunBoughtAgainWhileHeldOrSwitchedAwayMidShotFiresAtOnce()
	{
		using var game = new Game();
		Arm(game, "PistolForSale");
		Pistol.ammoNow = 0;
		// Buying the pistol again while holding it refills the empty magazine, so the shot that
		// follows leaves 11.
		game.Do("go PistolForSale", "press E", "press Mouse0", "wait 0.2");
		Assert.Equal(11, Pistol.ammoNow);
		// Switching away and back between shots does not block the next shot: two more shots take
		// the magazine from 11 to 9.
		game.Do("press Mouse0", "scroll 1", "scroll -1", "wait 0.2", "press Mouse0");
		Assert.Equal(9, Pistol.ammoNow);
	}

	[Fact]
	public void PickingUpMoneyAddsTwoToNineteen()
	{
		using var game = new Game();
		game.Do("go Money", "press E", "wait 0.1");
		// From the starting 100, a pickup adds between 2 and 19.
		Assert.InRange(Player.playerMoney, 102, 119);
		Assert.Single(GameObject.FindGameObjectsWithTag("Money"));
	}
}
