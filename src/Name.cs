/*
 * Builds a random party name from the "Names" JSON resource, using its prefix, adjective and noun
 * arrays. Open builds a suggestion, shows the name panel and resets game state through Load. Close
 * keeps the typed name, or falls back to the suggestion when the field is empty, and then starts a
 * new game.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;

public class Name : MonoBehaviour {
	public GameObject NamePanel;
	public GameObject HelloPanel;
	public Text inputName;
	Load load;
	public static string partyName;
	int optionalPrefix;
	int prefixCount;
	int adjectiveCount;
	int nounCount;
	public InputField inputField;
	string jsonString;
	JsonData NameData;
	public static Name instance;
	public string printMe;
	
	void Awake(){
		instance = this;
	}
	
	void Start () {
		jsonString = Resources.Load<TextAsset>("Names").text;
		NameData = JsonMapper.ToObject<JsonData>(jsonString);
		// Close uses this Load component on the same GameObject, while Open goes through
		// Load.instance.
		load = GetComponent<Load>();
		NamePanel.SetActive(false);
		HelloPanel.SetActive(false);
	}
	
	public void Open(){
		inputField.text = string.Empty;
		partyName = string.Empty;
		// Range(0,2) returns 0 or 1, so a prefix is added to about half of the names.
		optionalPrefix = UnityEngine.Random.Range(0,2);
		if(optionalPrefix == 1){
			prefixCount = UnityEngine.Random.Range(0, NameData["prefix"].Count);
			partyName += NameData["prefix"][prefixCount].ToString();
			partyName += " ";
		}
		adjectiveCount = UnityEngine.Random.Range(0, NameData["adjective"].Count);
		partyName += NameData["adjective"][adjectiveCount].ToString();
		partyName += " ";
		nounCount = UnityEngine.Random.Range(0, NameData["noun"].Count);
		partyName += NameData["noun"][nounCount].ToString();
		inputField.text = partyName;
		// printMe keeps the generated name for Close to fall back on.
		printMe = partyName;
		NamePanel.SetActive(true);
		HelloPanel.SetActive(false);
		Load.instance.reset();
		print("open" + partyName);
	}
	
	public void Hello(){
		HelloPanel.SetActive(true);
		NamePanel.SetActive(false);
	}

	public void Close(){
		if(inputName.text == string.Empty){
			partyName = printMe;
		}else{
			partyName = inputName.text;
		}
		// NewGame saves after partyName is set above, so that save holds the typed name.
		load.NewGame();
		print(partyName);
	}

	public void Edit(){
		partyName = inputName.text;
		print(partyName);
	}
}//class
