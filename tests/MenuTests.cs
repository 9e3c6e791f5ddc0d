/*
 * Drives the menus, the pause state, the save slots and the options through text commands and
 * checks what the HUD, the scene and the files show afterwards. Each test builds its own Game,
 * which works in a fresh temporary folder holding a copy of Config.xml and, unless town is false,
 * presses StartGame first. Disposing the Game deletes that folder and fails the test if any logged
 * line mentions an exception.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Game;

// Jobs 1-7: the menus, the saves and the options.
public class MenuTests
{
	[Fact]
	public void NewGameOpensTheTownWithTheStartingHudFadingIn()
	{
		// With town set to false, the test presses StartGame itself, so the HUD is read right
		// after the first load.
		using var game = new Game(town: false);
		game.Do("button StartGame", "wait 0.1");
		Assert.Equal("Town 6", Application.loadedLevelName);
		Assert.Equal(new[] { "100%", "0/4", "100$", "Over9000" }, new[] { Text("Health"), Text("Wanted"), Text("Money"), Text("Ammo") });
		Assert.Equal("FacehuggerIcon", Get<Image>("WeaponIcon").sprite.name);
		// GUI.drawn[0] is read as the fade layer. It is near opaque 0.1 seconds after the start
		// and near clear 4 seconds later.
		Assert.InRange(GUI.drawn[0].alpha, 0.9f, 1f);
		game.Do("wait 4");
		Assert.InRange(GUI.drawn[0].alpha, -0.01f, 0.01f);
	}

	[Fact]
	public void EscapeOpensAndClosesThePauseMenu()
	{
		using var game = new Game();
		game.Do("press Escape");
		Assert.True(Find("MenuCanvas").activeSelf && !Find("HUDCanvas").activeSelf && Find("MainPanel").activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Cursor.visible && Get<Blur>("MainCamera").enabled);
		game.Do("press Escape");
		Assert.True(!Find("MenuCanvas").activeSelf && Find("HUDCanvas").activeSelf && Time.timeScale == 1 && !Cursor.visible);
		// BackToGame has to leave the menu the same way a second Escape does, with the blur
		// switched off too.
		game.Do("press Escape", "button BackToGame");
		Assert.False(Get<MainMenu>("Scripts").isMenu || Get<Blur>("MainCamera").enabled);
	}

	[Fact]
	public void EscapeIsIgnoredWhileDeadOrInADialogue()
	{
		using var game = new Game();
		// The flag is set directly rather than by talking to someone, so only the Escape guard is
		// exercised.
		Get<Dialogues>("Scripts").isDialogue = true;
		game.Do("press Escape");
		Assert.False(Get<MainMenu>("Scripts").isMenu);
		Get<Dialogues>("Scripts").isDialogue = false;
		// 500 damage takes the starting health of 100 to zero, so the second Escape is tried while
		// the player is dead.
		Player.Damage(500, Vector3.forward);
		game.Do("press Escape");
		Assert.False(Get<MainMenu>("Scripts").isMenu);
	}

	[Fact]
	public void SavingFillsTheSlotFromTheMenuOrTheFloppyDisk()
	{
		using var game = new Game();
		game.Do("press Escape", "button ToSave", "button SaveGame 2");
		Assert.NotEqual("Empty", Text("Save2"));
		Assert.Equal(Text("Save2"), Text("Load2"));
		Assert.Equal("Empty", Text("Save1"));
		// The save stores the starting 100 money under a key prefixed with the slot number.
		Assert.Equal(100, PlayerPrefs.GetInt("2_PlayerMoney"));
		game.Do("go FloppyDisk", "press E");
		Assert.True(Find("SavePanel").activeInHierarchy && Time.timeScale == 0);
	}

	[Fact]
	public void LoadingBringsBackTheSavedMoneyWeaponsAndAmmo()
	{
		using var game = new Game();
		// Picks up money, buys the pistol, switches to it and fires once, so that money and ammo
		// differ from a new game.
		game.Do("go Money", "press E", "go PistolForSale", "press E", "scroll -1", "press Mouse0", "wait 0.2");
		int money = Player.playerMoney;
		game.Do("press Escape", "button ToSave", "button SaveGame 1", "press Escape", "button ToMainMenu", "wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Slot 3 was never saved, so loading it stays on MainMenu.
		game.Do("button LoadGame 3", "wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		game.Do("button LoadGame 1", "wait 0.1");
		Assert.Equal("Town", Application.loadedLevelName);
		Assert.Equal(money, Player.playerMoney);
		Assert.Equal(new[] { 0, 1, 8, 11, 12, 6 }, Get<Weapons>("Scripts").GetMyWeapons());
		game.Do("scroll -1", "wait 0.1");
		// One shot before the save leaves 12 - 1 = 11 rounds in the magazine, with the reserve of
		// 48 untouched.
		Assert.Equal("11 / 48", Text("Ammo"));
		game.Do("press Escape", "button ToLoad", "button LoadGame 2", "wait 0.1");
		Assert.True(Get<MainMenu>("Scripts").isMenu);
	}

	[Fact]
	public void OptionsAreAppliedSavedAndReadBackAtTheNextStart()
	{
		using var game = new Game();
		// The Quality slider at 3 reads back below as quality level 5 with motion blur on.
		// LeftResolution steps the screen to 1024x768.
		game.Do("press Escape", "button ToOptions", "slider Mouse 5", "slider Volume 0.5", "slider Quality 3",
			"button LeftResolution", "button SaveOptions");
		Assert.Contains("<Sensitivity>5</Sensitivity>", File.ReadAllText("Data/Config.xml"));
		Assert.Contains("<Volume>0.5</Volume>", File.ReadAllText("Data/Config.xml"));
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Assert.True(Get<PostProcessingBehaviour>("MainCamera").profile.motionBlur.enabled);
		Assert.Equal((1024, 768), (Screen.width, Screen.height));
		Assert.Equal(5, Get<FirstPersonController>("Player").sensitivity);
		game.Do("slider Quality 0", "button SaveOptions");
		Assert.False(Get<PostProcessingBehaviour>("MainCamera").profile.dithering.enabled);
		// Returning to the main menu refills the sliders, so matching values show that the saved
		// file was read back.
		game.Do("button ToMainMenu", "wait 0.1");
		Assert.Equal(5, Get<Slider>("Mouse").value);
		Assert.Equal(0.5f, Get<Slider>("Volume").value);
	}

	[Fact]
	public void HoldingOAndPressingZWipesTheSaves()
	{
		using var game = new Game();
		game.Do("press Escape", "button ToSave", "button SaveGame 1", "button SaveGame 3", "hold O", "press Z", "release O");
		Assert.All(new[] { "Save1", "Save2", "Save3", "Load1", "Load2", "Load3" }, slot => Assert.Equal("Empty", Text(slot)));
	}

	[Fact]
	public void TheMainMenuAndExitButtonsLeaveTheTownAndTheGameWithTheSavesKept()
	{
		using var game = new Game();
		game.Do("press Escape", "button ToSave", "button SaveGame 1", "button ToMainMenu", "wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		game.Do("button ExitGame");
		Assert.True(Engine.quit);
		// Saves outlive leaving the game. Each key and value sits on a line of
		// Data/PlayerPrefs.txt, joined by a tab.
		Assert.Contains("1_PlayerMoney\t100", File.ReadAllLines("Data/PlayerPrefs.txt"));
	}
}
