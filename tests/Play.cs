using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene and plays typed commands, as a player does.</summary>
static class Play {

	/// <summary>A start with no saved data, unless keep is set.</summary>
	public static void Start(bool keep = false){
		if(!keep){
			File.Delete(Path.Combine(Application.dataPath, "PlayerPrefs.json"));
			File.Delete(Path.Combine(Application.dataPath, "Social.txt"));
		}
		Scene.Build();
		Engine.Step();
	}

	/// <summary>Runs the commands and returns what the last one said.</summary>
	public static string Do(params string[] commands){
		return commands.Select(Program.Command).LastOrDefault();
	}

	/// <summary>A first start, then a new game without the tutorial.</summary>
	public static void NewGame(){
		Start();
		Do("Load.tutorialToggle", "Load.tutorialToggle", "Name.Open", "Name.Close");
	}

	public static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}
}
