/*
 * Saves the whole game state to PlayerPrefs, loads it back, and decides at startup whether to
 * reset, load a save or start fresh. Awake gathers the Region and Tech components under this
 * object into static arrays. SaveGame and LoadGame walk those arrays, keying each entry by its
 * object name or Title. SaveGame writes flags as 1/0 ints and bool arrays as strings of '0'/'1'
 * characters, and LoadGame reads the same keys back in the same shapes. ResetGameState sets
 * first-run defaults and saves them straight away, so the "gamesPlayed" key exists on the next
 * launch.
 */
using UnityEngine;
using System.Collections; // StartCoroutine
using System;  //DateTime

public class Game : MonoBehaviour {

	public static int gamesPlayed;
	/// <summary>
	/// Filled in Awake, and saved and loaded under keys built from each region's gameObject.name,
	/// so every region needs its own distinct object name to keep separate values.
	/// </summary>
	public static Region[] regions;
	public static Tech[] techs;
	/// <summary>
	/// One win counter per slot, stored as gamesWon0..gamesWon2. Every loop over it uses a fixed
	/// bound of 3.
	/// </summary>
	public static int[] gamesWon = new int[3]{0,0,0};

	//national levels
	public static int Day;
	public static int govLevel;
	/// <summary>
	/// Both lock flags start true in ResetGameState. Start reads them to select the highest
	/// unlocked difficulty.
	/// </summary>
	public static bool mediumLocked;
	public static bool hardLocked;
	public static bool Over;
	public static bool gameInProgress;
	public static Game instance;
	/// <summary>
	/// Start checks this flag before anything else. LoadGame restores it from the "reset" key,
	/// which SaveGame always writes as 0.
	/// </summary>
	public bool reset;

	void Awake(){
		instance = this;
		// The parameterless GetComponentsInChildren skips inactive GameObjects. A region or tech
		// that is inactive when Awake runs is therefore never saved or loaded.
		regions = GetComponentsInChildren<Region>();
		techs = GetComponentsInChildren<Tech>();
		foreach(Tech t in techs){
			// Every Tech gets a reference to the Canvas on this same object.
			t.canvas = GetComponent<Canvas>();
		}
	}
	
	void Start () {
		// A set reset flag takes priority over saved data. Otherwise the "gamesPlayed" key is the
		// test for an earlier save, because SaveGame always writes it.
		if(instance.reset){
			ResetGameState();
		}
		//if the player has played the game before
		else if(PlayerPrefs.HasKey("gamesPlayed")){
			//load game
			Effects.instance.Fade();
			//game
			Support.Calculate();
            Power.Calculate();
			Tips.instance.NationalTips();
			LoadGame();
			//tutorial
			if(Tutorial.instance.runTutorial && Tutorial.InProgress){
				// LoadGame has already restored runTutorial, InProgress and tutorialStep, so this
				// reopens the step where the player left off.
				Tutorial.instance.steps[Tutorial.instance.tutorialStep].SetActive(true);
			}
			if(Tutorial.instance.runTutorial && Tutorial.instance.pause == 0){
				Tutorial.instance.controlPanelButton.enabled = false;
				Tutorial.instance.controlPanelIcon.enabled = false;
				Tutorial.instance.lockImage.SetActive(true);
			}
			//difficulty set to existing state without making the dificulty change anythihng
			Difficulty.instance.buttonClick.mute = true;
			// Picks the highest difficulty that is not locked. For example, mediumLocked false and
			// hardLocked true selects medium. Stop then silences any click that the toggle change
			// or Reset started while the sound was muted.
			if(!hardLocked) Difficulty.instance.hardToggle.isOn = true;
			else if(!mediumLocked) Difficulty.instance.mediumToggle.isOn = true;
			else Difficulty.instance.easyToggle.isOn = true;
			Difficulty.instance.Reset();
			Difficulty.instance.buttonClick.Stop();
			Difficulty.instance.buttonClick.mute = false;
		}
		//new game
		else {
			ResetGameState();
		}
    }

    public static void SaveGame()
    {
		print("save game");
		//param-game
		PlayerPrefs.SetInt("gamesPlayed", gamesPlayed);
		// Booleans are stored as 1 or 0. LoadGame treats only 1 as true, and GetInt returns 0 for
		// a missing key, so missing flags load as false.
		PlayerPrefs.SetInt("mediumLocked", (mediumLocked) ? 1 : 0);
		PlayerPrefs.SetInt("hardLocked", (hardLocked) ? 1 : 0);
		PlayerPrefs.SetInt("gameInProgress", (gameInProgress) ? 1 : 0);
		PlayerPrefs.SetInt("tutorialInProgress", (Tutorial.InProgress) ? 1 : 0);
		//game-reset
		PlayerPrefs.SetInt("reset", 0);
		//world-Simulator-Ideology
		PlayerPrefs.SetInt("capitalismCount", Ideology.capitalismCount);
		PlayerPrefs.SetInt("socialismCount", Ideology.socialismCount);
		PlayerPrefs.SetInt("nationalismCount", Ideology.nationalismCount);
		//world-Simulator-TechControl
		PlayerPrefs.SetInt("policeControl", TechControl.policeControl);
		PlayerPrefs.SetInt("armyControl", TechControl.armyControl);
		PlayerPrefs.SetInt("securityControl", TechControl.securityControl);
		PlayerPrefs.SetInt("crimeControl", TechControl.criminalControl);
		PlayerPrefs.SetInt("mediaControl", TechControl.mediaControl);
		PlayerPrefs.SetInt("churchControl", TechControl.churchControl);
		PlayerPrefs.SetInt("ControlCount", TechControl.ControlCount);
		//world-Simulator-Name
		PlayerPrefs.SetString("partyName", Name.partyName);
		//world-Simulator-Tutorial
		PlayerPrefs.SetInt("TutorialStep", Tutorial.instance.tutorialStep);
		PlayerPrefs.SetInt("runTutorial", (Tutorial.instance.runTutorial) ? 1 : 0);
		//achieve
		foreach(Achievements a in AchievementControl.instance.achievements) {
			for(int q = 0; q < 3; q++) {
				// Each achievement has three got flags, stored under the achievement's name
				// followed by 0, 1 or 2.
				PlayerPrefs.SetInt(a.name + q, (a.got[q]) ? 1 : 0);
			}
		}
		for(int w = 0; w < 3; w++) {
			PlayerPrefs.SetInt("gamesWon" + w, gamesWon[w]);
		}

		//national levels
		PlayerPrefs.SetFloat("InfluenceAmount", Influence.Amount);
		PlayerPrefs.SetFloat("InfluenceGrowth", Influence.Growth);
		PlayerPrefs.SetFloat("InfluenceStart", Influence.startAmount);
		PlayerPrefs.SetFloat("RevolutionEffect", Revolution.instance.Effect);
		PlayerPrefs.SetFloat("SupportGrowth", Support.SupportGrowth);
		PlayerPrefs.SetFloat("OppostionAdjust", Support.OppostionAdjust);
		PlayerPrefs.SetFloat("PowerTotal", Power.Total);
		PlayerPrefs.SetFloat("PowerIncrement", Power.increment);
		PlayerPrefs.SetFloat("PowerConversion", Power.conversion);
		PlayerPrefs.SetInt("Day", Game.Day);
		// PlayerPrefs stores only int, float and string values, so the DateTime's 64-bit ToBinary
		// value is saved as a string. LoadGame reverses this with Convert.ToInt64 and
		// DateTime.FromBinary.
		PlayerPrefs.SetString("Date", Tick.date.ToBinary().ToString());
		PlayerPrefs.SetFloat("ElectionCount", Election.count);
		PlayerPrefs.SetInt("GovLevel", govLevel);
		//events
		string timeline = "";
		// The elements are joined with no separator. LoadGame reads the string back one character
		// per element, so each element must be a single character for positions to line up.
		for(int q = 0; q < Timeline.instance.newsRead.Length; q++){
			timeline += Timeline.instance.newsRead[q];
		}
		PlayerPrefs.SetString("Timeline", timeline);
		string eventHistory = "";
		// Writes one '1' or '0' per event in array order. The index of a character is the event's
		// index.
		foreach(bool b in Events.instance.eventTriggered){
			eventHistory += (b) ? "1" :"0"; 
		}
		PlayerPrefs.SetString("EventHistory", eventHistory);
		//techs
		foreach(Tech t in techs){
			int got = t.got ? 1 : 0;
			int known = t.known ? 1 : 0;
			// Each tech is stored as two characters, got then known, under its Title. For example,
			// got true and known false gives "10".
			PlayerPrefs.SetString(t.Title, got.ToString() + known.ToString());
		}
		//regions
		foreach(Region r in regions){
			PlayerPrefs.SetFloat(r.gameObject.name + "LocalOpposition", r.localOpposition);
			PlayerPrefs.SetFloat(r.gameObject.name + "LocalSupport", r.localSupport);
			PlayerPrefs.SetFloat(r.gameObject.name + "LocalPower", r.localPower);
			// Demand keys are numbered 1 to 3, while the Met keys below are numbered 0 to 2.
			// LoadGame uses the same numbering.
			PlayerPrefs.SetString(r.gameObject.name + "Demand1", r.demands[0]);
			PlayerPrefs.SetString(r.gameObject.name + "Demand2", r.demands[1]);
			PlayerPrefs.SetString(r.gameObject.name + "Demand3", r.demands[2]);
			PlayerPrefs.SetInt(r.gameObject.name + "Met" + 0, (r.demandsMet[0]) ? 1 : 0);
			PlayerPrefs.SetInt(r.gameObject.name + "Met" + 1, (r.demandsMet[1]) ? 1 : 0);
			PlayerPrefs.SetInt(r.gameObject.name + "Met" + 2, (r.demandsMet[2]) ? 1 : 0);
		}
		//decisions
		string decisionsTriggered = "";
		// Uses the same one-character-per-element encoding as EventHistory.
		for(int j = 0; j < DecisionControl.instance.decisionTriggered.Length; j++){
			if(DecisionControl.instance.decisionTriggered[j]){
				decisionsTriggered += "1";
			}
			else{
				decisionsTriggered += "0";
			}
		}
		PlayerPrefs.SetString("decisionsTriggered", decisionsTriggered);

	}//SaveGame

	/// <summary>
	/// Reads back every key SaveGame writes, and the order of steps matters. Influence values are
	/// restored before Influence.Start so its display shows the loaded amount. Each tech's Start
	/// runs before its got and known flags are applied. Load.Start runs last so it sees the
	/// restored gameInProgress.
	/// </summary>
	public void LoadGame(){
		print("load game");
		//param-game
		gamesPlayed = PlayerPrefs.GetInt("gamesPlayed");
		mediumLocked = (PlayerPrefs.GetInt("mediumLocked") == 1) ? true : false;
		hardLocked = (PlayerPrefs.GetInt("hardLocked") == 1) ? true : false;
		gameInProgress = (PlayerPrefs.GetInt("gameInProgress") == 1) ? true : false;
		Tutorial.InProgress = (PlayerPrefs.GetInt("tutorialInProgress") == 1) ? true : false;
		//game-reset
		instance.reset = (PlayerPrefs.GetInt("reset") == 1) ? true : false;
		//world-Simulator-Ideology
		Ideology.capitalismCount = PlayerPrefs.GetInt("capitalismCount");
		Ideology.socialismCount = PlayerPrefs.GetInt("socialismCount");
		Ideology.nationalismCount = PlayerPrefs.GetInt("nationalismCount");
		//world-Simulator-TechControl
		TechControl.armyControl = PlayerPrefs.GetInt("armyControl");
		TechControl.policeControl = PlayerPrefs.GetInt("policeControl");
		TechControl.securityControl = PlayerPrefs.GetInt("securityControl");
		TechControl.criminalControl = PlayerPrefs.GetInt("crimeControl");
		TechControl.mediaControl = PlayerPrefs.GetInt("mediaControl");
		TechControl.churchControl = PlayerPrefs.GetInt("churchControl");
		TechControl.ControlCount = PlayerPrefs.GetInt("ControlCount");
		//world-Simulator-Name
		Name.partyName = PlayerPrefs.GetString("partyName");
		//world-Simulator-Tutorial
		Tutorial.instance.tutorialStep = PlayerPrefs.GetInt("TutorialStep");
		Tutorial.instance.runTutorial = (PlayerPrefs.GetInt("runTutorial") == 1) ? true : false;
		//achieve
		for(int w = 0; w < 3; w++) {
			gamesWon[w] = PlayerPrefs.GetInt("gamesWon" + w);
		}

		//national levels
		Influence.Amount = PlayerPrefs.GetFloat("InfluenceAmount");
		Influence.Growth = PlayerPrefs.GetFloat("InfluenceGrowth");
		Influence.startAmount = PlayerPrefs.GetFloat("InfluenceStart");
		// Copies the just-loaded Amount into the growth text and the fill bar.
		Influence.instance.Start();
		Revolution.instance.Effect = PlayerPrefs.GetFloat("RevolutionEffect");
		Support.SupportGrowth = PlayerPrefs.GetFloat("SupportGrowth");
		Support.OppostionAdjust = PlayerPrefs.GetFloat("OppostionAdjust");
		Power.Total = PlayerPrefs.GetFloat("PowerTotal");
		Power.increment = PlayerPrefs.GetFloat("PowerIncrement");
		Power.conversion = PlayerPrefs.GetFloat("PowerConversion");
		//time
		Game.Day = PlayerPrefs.GetInt("Day");
		Tick.date = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("Date")));
		//elections
		Election.count = PlayerPrefs.GetFloat("ElectionCount");
		//government level
		Game.govLevel = PlayerPrefs.GetInt("GovLevel");


		//events
		string timeline = PlayerPrefs.GetString("Timeline");
		// The loop length comes from the array, not the saved string. Slots past the end of the
		// string are filled with "0". For example, 5 slots and a saved "101" give
		// "1","0","1","0","0".
		for(int q = 0; q < Timeline.instance.newsRead.Length; q++){
			if(q < timeline.Length) Timeline.instance.newsRead[q] = timeline[q].ToString();
			else Timeline.instance.newsRead[q] = "0";
		}
		string eventHistory = PlayerPrefs.GetString("EventHistory");
		// The loop length comes from the saved string, so events beyond its end keep their current
		// values. For example, "0110" sets eventTriggered[1] and [2] to true and [0] and [3] to
		// false.
		for(int w = 0; w < eventHistory.Length; w++){
			Events.instance.eventTriggered[w] = (int.Parse(eventHistory[w].ToString()) == 1) ? true : false;
		}

		//techs
		foreach(Tech t in techs){
			// Start runs first, and the saved flags are applied after it. Character 0 of the saved
			// string is got and character 1 is known.
			t.Start();
			string gotKnown = PlayerPrefs.GetString(t.Title);
			t.got = (int.Parse(gotKnown[0].ToString()) == 1) ? true : false;
			t.known = (int.Parse(gotKnown[1].ToString()) == 1) ? true : false;
		}
		//regions
		foreach(Region r in regions){
			r.localOpposition = PlayerPrefs.GetFloat(r.gameObject.name + "LocalOpposition");
			r.localSupport = PlayerPrefs.GetFloat(r.gameObject.name + "LocalSupport");
			r.localPower = PlayerPrefs.GetFloat(r.gameObject.name + "LocalPower");
			r.demands[0] = PlayerPrefs.GetString(r.gameObject.name + "Demand1");
			r.demands[1] = PlayerPrefs.GetString(r.gameObject.name + "Demand2");
			r.demands[2] = PlayerPrefs.GetString(r.gameObject.name + "Demand3");
			r.demandsMet[0] = (PlayerPrefs.GetInt(r.gameObject.name + "Met" + 0) == 1) ? true : false;
			r.demandsMet[1] = (PlayerPrefs.GetInt(r.gameObject.name + "Met" + 1) == 1) ? true : false;
			r.demandsMet[2] = (PlayerPrefs.GetInt(r.gameObject.name + "Met" + 2) == 1) ? true : false;
			// Runs only after all of this region's fields have been restored.
			r.tick();
		}
		//decisions
		for(int j = 0; j < DecisionControl.instance.decisionTriggered.Length; j++){
			// The loop length comes from decisionTriggered, so the saved string needs at least
			// that many characters.
			string decisionsTriggered = PlayerPrefs.GetString("decisionsTriggered");
			DecisionControl.instance.decisionTriggered[j] = (int.Parse(decisionsTriggered[j].ToString()) == 1) ? true : false;
		}

		//tutorial
		if(Tutorial.instance.runTutorial){
			// The coroutine is started on this Game object.
			StartCoroutine(Tutorial.instance.TutorialBreak());
		}

		// Runs again with the restored gameInProgress. It either resumes the running game or shows
		// the start screen.
		Load.instance.Start();
	}//LoadGame


	/// <summary>
	/// Sets first-run defaults: medium and hard locked, easy selected with the click sound muted,
	/// and the tutorial on. It then saves at once, which also writes the current values of every
	/// other system.
	/// </summary>
	public void ResetGameState(){
		print("reset game");
		gamesPlayed = 0;
		mediumLocked = true;
		hardLocked = true;

		Difficulty.instance.buttonClick.mute = true;
		Difficulty.instance.easyToggle.isOn = true;
		Difficulty.instance.buttonClick.Stop();
		Difficulty.instance.buttonClick.mute = false;

		Tutorial.instance.runTutorial = true;
		Load.instance.Anim.SetBool("ON", true);
		AchievementControl.instance.resetAchievements();
		for(int w = 0; w < 3; w++) {
			gamesWon[w] = 0;
		}
		SaveGame();
	}//ResetGameState
	
}
