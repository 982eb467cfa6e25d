/*
 * Stores gamesPlayed as a one-field JSON file under the data path.
 */
using UnityEngine;
using LitJson;
using System.IO;

public class Save : MonoBehaviour {

	private JsonData saveState;
	private string saveString;
	private string jsonString;

	public void In () {
		saveString = string.Empty;
		saveString += "{";
			// The number is written as a quoted string, which Out parses back with int.Parse.
			saveString += " \"gamesPlayed\": \"" + Game.gamesPlayed + "\"";
		saveString += "}";
		System.IO.File.WriteAllText(Application.dataPath + "/Configs/Save.json", saveString);
	}

	public void Out () {
		if (System.IO.File.Exists(Application.dataPath + "/Configs/Save.json")) {			
			jsonString = System.IO.File.ReadAllText(Application.dataPath + "/Configs/Save.json");
			saveState = LitJson.JsonMapper.ToObject<JsonData>(jsonString);
			Game.gamesPlayed = int.Parse(saveState["gamesPlayed"].ToString());
		} else {
			// A missing file is first written with the current count, then read back.
			In();
			Out();
		}
	}
}
