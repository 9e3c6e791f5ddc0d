/*
 * Runs a menu that switches its panels, pauses and resumes play, applies options and saves or
 * loads three save slots. Start restores the sliders from Data/Config.xml and the current quality
 * level, and SaveOptions writes them back and applies volume, quality, resolution and mouse look.
 * Save slots live in PlayerPrefs under keys prefixed by the slot number, and SetSavesNames
 * refreshes the slot labels from the stored timestamps. Outside the scene named MainMenu, the menu
 * starts hidden, Escape toggles it, and the save panel and post-processing effects come into play.
 */
using System;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using System.Xml;

public class MainMenu : MonoBehaviour {

	public GameObject player;

	public GameObject guiCanvas;
	public GameObject menuCanvas;
	public GameObject mainCamera;

	public GameObject mainPanel;
	public GameObject optionsPanel;
	public GameObject loadPanel;
	public GameObject savePanel;

	public GameObject volumeSlider;
	public GameObject qualitySlider;
	public GameObject mouseSlider;

	public Text save1Text;
	public Text save2Text;
	public Text save3Text;

	public Text load1Text;
	public Text load2Text;
	public Text load3Text;

	/// <summary>
	/// True while the menu is open in a gameplay scene; Update reads it to decide whether Escape
	/// opens or closes the menu.
	/// </summary>
	public bool isMenu;

	private Resolution[] resolutions;
	private int resX;
	private int resY;
	/// <summary>
	/// Index into resolutions of the resolution shown in resText; it is only applied to the screen
	/// by SaveOptions.
	/// </summary>
	private int resNow;
	public Text resText;

	private void Start() {
		resolutions = Screen.resolutions;

		resText.text = Screen.width.ToString() + " x " + Screen.height.ToString();

		// If no listed resolution matches the current screen size, resNow stays 0, so the first
		// listed resolution is shown after the first arrow press.
		for (int i = 0; i < resolutions.Length; i++) {
			if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height) {
				resNow = i;
			}
		}

		ToMain();

		// Sensitivity and Volume values are read from the element text and parsed with the current
		// culture, matching how SaveOptions writes them; other elements are skipped.
		XmlTextReader xml = new XmlTextReader("Data/Config.xml");
		// A null resolver stops the reader from fetching any external resources the file might
		// reference.
		xml.XmlResolver = null;
		while (xml.Read ()) {
			if (xml.Name == "Sensitivity")
				mouseSlider.GetComponent <Slider>().value = Convert.ToSingle(xml.ReadString ());

			if (xml.Name == "Volume")
				volumeSlider.GetComponent <Slider>().value = Convert.ToSingle(xml.ReadString ());
		}
		xml.Close ();
		// Volume is applied after the file is read, so a missing Volume element leaves the
		// slider's scene value in effect.
		AudioListener.volume = volumeSlider.GetComponent <Slider>().value;
		if (Application.loadedLevelName != "MainMenu")
			player.GetComponent <FirstPersonController>().UpdateMouseLook ();

		// Quality levels 2 to 5 map to slider positions 0 to 3; any other level leaves the slider
		// where the scene set it.
		switch (QualitySettings.GetQualityLevel ()) {
		case 2:
			qualitySlider.GetComponent <Slider>().value = 0;
			break;
		case 3:
			qualitySlider.GetComponent <Slider>().value = 1;
			break;
		case 4:
			qualitySlider.GetComponent <Slider>().value = 2;
			break;
		case 5:
			qualitySlider.GetComponent <Slider>().value = 3;
			break;
		}

		// In gameplay scenes the menu starts hidden and opens on Escape; in the MainMenu scene it
		// stays visible.
		if (Application.loadedLevelName != "MainMenu")
			menuCanvas.active = false;

		// Runs after the quality slider is synced so the post-processing effects match the level
		// already active at load.
		ChangeQuality ();
		SetSavesNames ();

		GetComponent <ScreenFade>().FadeOut();
	}

	private void Update() {
		// Escape only toggles the menu in gameplay scenes, while the player is alive and no
		// dialogue is open.
		if (Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevelName != "MainMenu" && GetComponent <PlayerParams>().playerHealth > 0 && !GetComponent <Dialogues>().isDialogue) {
			if (!isMenu) {
				MenuOn();
				ToMain();
			}
			else {
				MenuOff();
			}
		}

		// Holding O and pressing Z deletes every PlayerPrefs key, which clears all three save
		// slots, so the labels are refreshed at once.
		if (Input.GetKeyDown(KeyCode.Z) && Input.GetKey(KeyCode.O)) {
			PlayerPrefs.DeleteAll();
			SetSavesNames ();
		}
	}

	/// <summary>
	/// Opening the menu pauses play, swaps the HUD canvas for the menu canvas and blurs the main
	/// camera; MenuOff undoes each step.
	/// </summary>
	public void MenuOn() {
		isMenu = true;

		GetComponent <Pause>().PauseOn();

		menuCanvas.active = true;
		guiCanvas.active = false;

		mainCamera.GetComponent <Blur>().enabled = true;
	}

	public void MenuOff() {
		isMenu = false;

		GetComponent <Pause>().PauseOff();

		menuCanvas.active = false;
		guiCanvas.active = true;

		mainCamera.GetComponent <Blur>().enabled = false;
	}

	public void StartGame() {
		// Level 0 is used for a new game, as opposed to the slot numbers 1 to 3 that LoadGame
		// stores.
		Global.curLevel = 0;
		Application.LoadLevel ("Town 6");
	}

	/// <summary>
	/// Global.curLevel is set to the slot number even when the slot is empty; the scene loads only
	/// if that slot's money key exists, and numbers other than 1 to 3 load nothing.
	/// </summary>
	public void LoadGame(int saveNum) {
		Global.curLevel = saveNum;
		switch (saveNum) {
		case 1:
			if (PlayerPrefs.HasKey ("1_PlayerMoney")) {
				Application.LoadLevel ("Town");
			}
			break;
		case 2:
			if (PlayerPrefs.HasKey ("2_PlayerMoney")) {
				Application.LoadLevel ("Town");
			}
			break;
		case 3:
			if (PlayerPrefs.HasKey ("3_PlayerMoney")) {
				Application.LoadLevel ("Town");
			}
			break;
		}
	}

	public void SaveGame(int saveNum) {

		// The UTC time of the save becomes the slot's display label, and the money key's presence
		// is what LoadGame checks to treat a slot as filled.
		PlayerPrefs.SetString (saveNum + "_Name", System.DateTime.UtcNow.ToString ());
		PlayerPrefs.SetInt (saveNum + "_PlayerMoney", GetComponent <PlayerParams>().playerMoney);

		int[] myWeapons = GetComponent <Weapons>().GetMyWeapons();
		// Weapon keys 0 to 9 are cleared first so a save with fewer weapons does not leave older
		// entries behind; with two weapons, entries 2 to 9 end up absent.
		for (int i = 0; i < 10; i++) {
			PlayerPrefs.DeleteKey (saveNum + "_Weap_" + i);
			PlayerPrefs.DeleteKey (saveNum + "_Weap_" + i + "_AmmoNow");
			PlayerPrefs.DeleteKey (saveNum + "_Weap_" + i + "_AmmoAll");
		}
		// Each weapon is stored by list position with its ammo, e.g. slot 2's first weapon is
		// written to "2_Weap_0", "2_Weap_0_AmmoNow" and "2_Weap_0_AmmoAll".
		for (int i = 0; i < myWeapons.Length; i++) {
			PlayerPrefs.SetInt (saveNum + "_Weap_" + i, myWeapons[i]);
			PlayerPrefs.SetInt (saveNum + "_Weap_" + i + "_AmmoNow", GetComponent <Weapons>().GetAmmoNow(myWeapons[i]));
			PlayerPrefs.SetInt (saveNum + "_Weap_" + i + "_AmmoAll", GetComponent <Weapons>().GetAmmoAll(myWeapons[i]));
		}

		SetSavesNames ();
		MenuOff ();
	}

	private void SetSavesNames() {
		// Save slot labels are only written in gameplay scenes; load labels are written in every
		// scene.
		if (Application.loadedLevelName != "MainMenu") {

			// Each label defaults to "Empty" and is replaced by the stored timestamp only when
			// that slot has a name key.
			save1Text.text = "Empty";
			save2Text.text = "Empty";
			save3Text.text = "Empty";

			if (PlayerPrefs.HasKey ("1_Name"))
				save1Text.text = PlayerPrefs.GetString ("1_Name");
			if (PlayerPrefs.HasKey ("2_Name"))
				save2Text.text = PlayerPrefs.GetString ("2_Name");
			if (PlayerPrefs.HasKey ("3_Name"))
				save3Text.text = PlayerPrefs.GetString ("3_Name");
		}

		load1Text.text = "Empty";
		load2Text.text = "Empty";
		load3Text.text = "Empty";

		if (PlayerPrefs.HasKey ("1_Name"))
			load1Text.text = PlayerPrefs.GetString ("1_Name");
		if (PlayerPrefs.HasKey ("2_Name"))
			load2Text.text = PlayerPrefs.GetString ("2_Name");
		if (PlayerPrefs.HasKey ("3_Name"))
			load3Text.text = PlayerPrefs.GetString ("3_Name");
	}

	/// <summary>
	/// Hides every panel before one is shown, so only one panel is visible at a time; the save
	/// panel is left untouched in the MainMenu scene.
	/// </summary>
	public void CloseAll() {
		mainPanel.active = false;
		optionsPanel.active = false;
		loadPanel.active = false;

		if (Application.loadedLevelName != "MainMenu")
			savePanel.active = false;
	}

	public void ToMainMenu() {
		Application.LoadLevel ("MainMenu");
	}

	public void ToOptions() {
		CloseAll ();
		optionsPanel.active = true;
	}

	public void ToLoad() {
		CloseAll ();
		loadPanel.active = true;
	}

	public void ToSave() {
		CloseAll ();
		savePanel.active = true;
	}

	public void ToMain() {
		CloseAll ();
		mainPanel.active = true;
	}

	public void ExitGame() {
		Application.Quit ();
	}

	public void BackToGame() {
		MenuOff ();
	}

	/// <summary>
	/// The arrows only move the index within the list bounds and update the label; the resolution
	/// takes effect in SaveOptions.
	/// </summary>
	public void LeftResolution() {
		if (resNow > 0) {
			resNow--;

			resText.text = resolutions[resNow].width.ToString() + " x " + resolutions[resNow].height.ToString();
		}
	}

	public void RightResolution() {
		if (resNow < resolutions.Length - 1) {
			resNow++;

			resText.text = resolutions[resNow].width.ToString() + " x " + resolutions[resNow].height.ToString();
		}
	}

	/// <summary>
	/// Overwrites Data/Config.xml with a Config root holding Sensitivity and Volume, the two values
	/// Start reads back.
	/// </summary>
	public void SaveOptions() {
		XmlDocument xmlDoc = new XmlDocument();
		XmlNode mainNode = xmlDoc.CreateElement ("Config");
		xmlDoc.AppendChild (mainNode);

		XmlNode node = xmlDoc.CreateElement ("Sensitivity");
		node.InnerText = mouseSlider.GetComponent<Slider>().value.ToString();
		mainNode.AppendChild (node);

		node = xmlDoc.CreateElement ("Volume");
		node.InnerText = volumeSlider.GetComponent<Slider>().value.ToString();
		mainNode.AppendChild (node);

		xmlDoc.Save ("Data/Config.xml");

		AudioListener.volume = volumeSlider.GetComponent <Slider>().value;

		// The slider value is rounded, so 2.6 becomes 3 and selects quality level 5; positions 0
		// to 3 map to levels 2 to 5, and the expensive changes are applied immediately.
		switch (Mathf.RoundToInt (qualitySlider.GetComponent <Slider>().value)) {
		case 0:
			QualitySettings.SetQualityLevel (2, true);
			break;
		case 1:
			QualitySettings.SetQualityLevel (3, true);
			break;
		case 2:
			QualitySettings.SetQualityLevel (4, true);
			break;
		case 3:
			QualitySettings.SetQualityLevel (5, true);
			break;
		}

		if (Application.loadedLevelName != "MainMenu")
			player.GetComponent <FirstPersonController>().UpdateMouseLook ();

		// The chosen resolution is always applied in full-screen mode.
		Screen.SetResolution (resolutions[resNow].width, resolutions[resNow].height, true);

		// Runs last so it reads the quality level just set above.
		ChangeQuality ();
	}

	/// <summary>
	/// Post-processing is only touched in gameplay scenes; each quality level from 2 to 5 switches
	/// on one more set of effects.
	/// </summary>
	private void ChangeQuality() {
		if (Application.loadedLevelName != "MainMenu") {
			switch (QualitySettings.GetQualityLevel ()) {
			// Level 2 disables all four effects; level 3 enables chromatic aberration and
			// dithering, level 4 adds bloom, and level 5 adds motion blur.
			case 2:
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.motionBlur.enabled = false;
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.bloom.enabled = false;
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.chromaticAberration.enabled = false;
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.dithering.enabled = false;
				break;
			case 3:
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.motionBlur.enabled = false;
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.bloom.enabled = false;
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.chromaticAberration.enabled = true;
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.dithering.enabled = true;
				break;
			case 4:
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.motionBlur.enabled = false;
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.bloom.enabled = true;
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.chromaticAberration.enabled = true;
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.dithering.enabled = true;
				break;
			case 5:
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.motionBlur.enabled = true;
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.bloom.enabled = true;
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.chromaticAberration.enabled = true;
				mainCamera.GetComponent <PostProcessingBehaviour>().profile.dithering.enabled = true;
				break;
			}
		}
	}
}
