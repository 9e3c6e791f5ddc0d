/*
 * Turns typed command lines into engine actions: key presses and holds, scrolls, waits counted in
 * frames, moving the player next to a named object, calling button methods, setting sliders, and
 * text dumps of the screen or of one object. Boot has to run before Run. Run catches any exception
 * and returns its message, so a missing word, a bad number or an absent object ends only that
 * command. An empty result means there is nothing to report.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The Unity player's part: typed commands become input, clicks and frames of the game.
public static class Commands
{
	public static void Boot()
	{
		Engine.Boot();
		Scenes.Register();
		SceneManager.LoadScene("MainMenu");
		// Frame builds a pending scene only after its scripts have run, so the second frame is the
		// first to send the menu's scripts Start.
		Engine.Frame();
		Engine.Frame();
	}

	public static string Run(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		try
		{
			switch (w[0])
			{
				case "press": Engine.Press(Key(w[1])); break;
				case "hold": Engine.Hold(Key(w[1])); break;
				case "release": Engine.Release(Key(w[1])); break;
				case "scroll": Engine.Scroll(float.Parse(w[1])); break;
				case "wait":
					// Each frame is 0.02 s, so 'wait 1' runs 50 frames. This counts frames, not
					// game time: at Time.timeScale 0.5 it advances 0.5 s.
					for (int i = Mathf.RoundToInt(float.Parse(w[1]) / 0.02f); i > 0 && !Engine.quit; i--) Engine.Frame();
					break;
				case "go": Go(w[1]); break;
				case "button":
					var scripts = GameObject.FindGameObjectWithTag("Scripts");
					// The check looks for a public method on any script of Scripts or its
					// children, but the message reaches only the scripts on Scripts itself.
					if (!scripts.GetComponentsInChildren<MonoBehaviour>().Any(b => b.GetType().GetMethod(w[1]) != null))
						return "no button here calls " + w[1];
					// The optional word goes as a string, which the engine converts to the
					// method's parameter type: 'button LoadGame 2' passes 2.
					scripts.SendMessage(w[1], w.Length > 2 ? w[2] : null);
					Engine.Frame();
					break;
				case "slider":
					Find(w[1], false).GetComponent<Slider>().value = float.Parse(w[2]);
					Engine.Frame();
					break;
				case "show": return Show();
				case "inspect": return Inspect(Find(w[1], false));
				default: return "unknown command: " + w[0];
			}
		}
		catch (Exception e)
		{
			return "can't do '" + line + "': " + e.Message;
		}
		return "";
	}

	/// <summary>
	/// Case is ignored: 'press escape' gives KeyCode.Escape. An unknown name throws, and Run
	/// reports it.
	/// </summary>
	static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

	static bool Under(Transform t, Transform parent) => t != null && (t == parent || Under(t.parent, parent));

	// The nearest object named or tagged so; one to walk to is active, outside the player and
	// not a text or an image of the screen.
	static GameObject Find(string name, bool toWalk)
	{
		// With no Player, as in the main menu, every distance is 0, so the first match in scene
		// order wins.
		var player = GameObject.FindGameObjectWithTag("Player")?.transform;
		var found = Engine.Scene.Where(g => (!toWalk || g.activeInHierarchy && !Under(g.transform, player) && !g.GetComponent<Text>() && !g.GetComponent<Image>())
				&& (g.name == name || g.name == name + "(Clone)" || g.tag == name))
			.OrderBy(g => player == null ? 0 : Vector3.Distance(g.transform.position, player.position)).FirstOrDefault();
		return found ?? throw new ArgumentException("nothing here is named or tagged " + name);
	}

	// Walks to the object and stands 1.5 units in front of it (on its -z side), facing it.
	static void Go(string name)
	{
		var target = Find(name, true).transform;
		var player = GameObject.FindGameObjectWithTag("Player").transform;
		// A target at (10, 1, 12) puts the player at (10, 1, 10.5), and the identity rotation
		// faces +z, toward the target.
		player.position = target.position - Vector3.forward * 1.5f;
		player.rotation = Quaternion.identity;
		var view = GameObject.FindGameObjectWithTag("MainCamera").transform;
		if (view.parent == player) view.localRotation = Quaternion.identity;
		Engine.Frame();
	}

	static string Show()
	{
		var s = new StringBuilder($"scene: {Application.loadedLevelName} (time x{Time.timeScale}, cursor {Cursor.lockState})\n");
		foreach (var g in Engine.Scene.Where(g => g.activeInHierarchy))
		{
			if (g.GetComponent<Text>() is Text text) s.AppendLine(g.name + ": " + text.text);
			if (g.GetComponent<Image>() is Image image) s.AppendLine(g.name + ": " + Format(image.sprite));
		}
		// GUI.drawn is cleared before each frame's OnGUI, so this lists what the last frame drew.
		// Alpha is clamped to 0..1.
		foreach (var (texture, alpha) in GUI.drawn)
			s.AppendLine($"gui: {(texture.name != "" ? texture.name : texture.width + "x" + texture.height + " texture")} {Mathf.Clamp(alpha, 0, 1):0.00}");
		return s.ToString().TrimEnd();
	}

	static readonly string[] hidden = { "gameObject", "transform", "tag", "name", "hideFlags" };

	static string Inspect(GameObject g)
	{
		var s = new StringBuilder($"{g.name}: active {g.activeInHierarchy}, position {g.transform.position}, rotation {g.transform.rotation}");
		// This drops the children's components and the Transform, whose position and rotation the
		// header already gives.
		foreach (var c in g.GetComponentsInChildren<Component>().Where(c => c.gameObject == g && !(c is Transform)))
		{
			s.Append("\n  " + c.GetType().Name + ":");
			foreach (var m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance).Where(m => !hidden.Contains(m.Name)))
			{
				if (m is FieldInfo f) s.Append($" {f.Name}={Format(f.GetValue(c))}");
				if (m is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0) s.Append($" {p.Name}={Format(p.GetValue(c))}");
			}
		}
		return s.ToString();
	}

	/// <summary>
	/// Unity objects are matched first so a destroyed one prints null, and strings before
	/// IEnumerable so they are quoted, not split into characters. 1/3f prints 0.33.
	/// </summary>
	static string Format(object v) => v switch
	{
		null => "null",
		UnityEngine.Object o => o ? o.ToString() : "null",
		string text => "\"" + text + "\"",
		IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]",
		float f => f.ToString("0.##"),
		_ => v.ToString(),
	};
}
