/*
 * Runs a scrolling news ticker fed from the Ticker JSON resource. Every second, if nothing is
 * scrolling, Print may pick unread items and place the text at its start position. Update then
 * slides the text left until it passes x = -10, which clears broadcasting so the next pick can
 * happen. newsRead holds "0" for unread items and "1" for items already shown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

public class Timeline : MonoBehaviour {

	string jsonString;
	JsonData newsData;

	public GameObject newsTicker;
	public Text newsText;
	public float speed;
	public bool broadcasting;
    public string[] newsRead;

	public static Timeline instance;

	void Awake(){
		instance = this;

		jsonString = Resources.Load<TextAsset> ("Ticker").text;
		newsData = JsonMapper.ToObject (jsonString);
        // One read flag per news entry. The array starts with null entries, which never equal "0",
        // so nothing is printed until Reset fills it.
        newsRead = new string [newsData ["News"].Count];
	}

	public void Start () {
		speed = 1f;
		StartCoroutine (RunNews());

		newsText.text = string.Empty;
    }

	public void Reset(){
		for (int i = 0; i <newsRead.Length; i++) {
			newsRead [i] = "0";
		}
	}

	IEnumerator RunNews(){

		while (true) {

			if (!broadcasting) {
				Print ();
			}

			// WaitForSeconds uses scaled game time.
			yield return new WaitForSeconds (1f);
		}
	}

	public void Print(){

		for (int i = 0; i < newsRead.Length; i++) {

	        float randomChance = UnityEngine.Random.Range (0f, 1f);

			// Each unread item has a 25% chance per pass, from a random value above 0.75.
			if (randomChance > 0.75f && newsRead [i] == "0") {

				// An item with a requirement is shown only once a tech of that name has been got.
				// Otherwise it stays unread and is rolled again in later passes.
				if (newsData ["News"] [i] ["requirements"].ToString () != string.Empty) {

					foreach (Tech t in Game.techs) {
						if (t.got && t.name == newsData ["News"] [i] ["requirements"].ToString ()) {

							Vector2 temp = newsText.rectTransform.position;
							temp.x = 10;
							newsText.rectTransform.position = temp;
							broadcasting = true;

							string readIt = newsData ["News"] [i] ["news"].ToString ();
							// The party placeholder is replaced with the player's party name.
							readIt = readIt.Replace ("[/Party/]", Name.partyName);

							newsText.text = readIt;
							newsRead [i] = "1";
						}
					}

				} else {

					Vector2 temp = newsText.rectTransform.position;
					temp.x = 10;
					newsText.rectTransform.position = temp;
					broadcasting = true;

					string readIt = newsData ["News"] [i] ["news"].ToString ();
					readIt = readIt.Replace ("[/Party/]", Name.partyName);

					newsText.text = readIt;
					newsRead [i] = "1";
				}
			}
		}

	}

	public void Update(){
		// Scrolls by `speed` units per second of game time and stands still while the day clock is
		// paused.
		if (!Tick.pause && broadcasting) {

			Vector2 temp = newsText.rectTransform.position;
			temp.x = temp.x - Time.deltaTime * speed;
			newsText.rectTransform.position = temp;
		}
		// Reaching x = -10 ends the broadcast, which lets RunNews print again.
		if (newsText.rectTransform.position.x <= -10) {
			broadcasting = false;
		}
			
	}

}
