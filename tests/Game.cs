using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A game played as the example plays it, in a folder of its own with the shipped settings;
// a test fails when a script throws.
public sealed class Game : IDisposable
{
	public readonly List<string> Sounds = new List<string>();
	readonly List<string> log = new List<string>();
	readonly string home = Directory.GetCurrentDirectory();
	readonly string folder = Directory.CreateTempSubdirectory().FullName;

	public Game(bool town = true)
	{
		Directory.CreateDirectory(Path.Combine(folder, "Data"));
		File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", "Config.xml"), Path.Combine(folder, "Data", "Config.xml"));
		Directory.SetCurrentDirectory(folder);
		Engine.OnSound = Sounds.Add;
		Engine.OnLog = log.Add;
		Global.curLevel = 0;
		Commands.Boot();
		if (town) Do("button StartGame", "wait 0.1");
	}

	public string Do(params string[] commands)
	{
		Sounds.Clear();
		return string.Join("\n", commands.Select(Commands.Run));
	}

	public static GameObject Find(string name) => Engine.Scene.First(g => g.name == name);
	public static T Get<T>(string name) => Find(name).GetComponent<T>();
	public static string Text(string name) => Get<Text>(name).text;
	public static PlayerParams Player => Get<PlayerParams>("Scripts");

	// The only person in town, of the given type, spawned by the town's spawner; it stands
	// for its first moment.
	public People Person(int type)
	{
		var spawner = Get<PeopleSpawner>("Scripts");
		spawner.maxPeople = 0;
		foreach (var other in GameObject.FindGameObjectsWithTag("People")) UnityEngine.Object.Destroy(other);
		spawner.SpawnPeople(type, 50);
		Do("wait 0.02");
		return GameObject.FindGameObjectWithTag("People").GetComponent<People>();
	}

	public void Dispose()
	{
		Directory.SetCurrentDirectory(home);
		Directory.Delete(folder, true);
		Assert.DoesNotContain(log, line => line != null && line.Contains("Exception"));
	}
}
