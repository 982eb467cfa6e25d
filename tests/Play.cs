using System;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;

// The game keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene and plays typed commands, as a player does.</summary>
static class Play {

	static readonly FieldInfo[] statics = typeof(Game).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
	static readonly object[] fresh = statics.Select(f => f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null)).ToArray();

	/// <summary>A new start of the program, with the game's statics as a new process has them; no saved data unless keep is set.</summary>
	public static void Start(bool keep = false){
		for(int i = 0; i < statics.Length; i++){
			statics[i].SetValue(null, fresh[i] is Array a ? a.Clone() : fresh[i]);
		}
		if(!keep){
			File.Delete(Path.Combine(Application.dataPath, "PlayerPrefs.json"));
			File.Delete(Path.Combine(Application.dataPath, "Social.txt"));
		}
		Scene.Build();
		Engine.Step();
	}

	/// <summary>Runs the commands and returns what the last one said.</summary>
	public static string Do(params string[] commands){
		string said = null;
		foreach(string command in commands){
			said = Program.Command(command);
		}
		return said;
	}

	/// <summary>A first start, then a new game without the tutorial.</summary>
	public static void NewGame(){
		Start();
		Do("Load.tutorialToggle", "Name.Open", "Name.Close");
	}

	public static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static JsonData Data(string name){
		return JsonMapper.ToObject(File.ReadAllText(Path.Combine(Application.dataPath, "Resources", name + ".json")));
	}
}
