using System;
using UnityEngine;
using UnityEngine.UI;

public class Load : MonoBehaviour {
	public static Load instance;
	public GameObject startScreen;
	public GameObject sharePanel;
	public GameObject electionPanel;
	public GameObject achievementPanel;
	public Text shareText;
	public Animator Anim;
	Image image;
	Text text;
	public Button start;

	void Awake(){
		instance = this;
		print("load_awake");
		// The clock is paused from Awake, so time does not advance until Start or NewGame unpauses
		// it.
		Tick.pause = true;
	}//Awake
	
	public void Start(){
		print("load start function");
		//game-in-progress
		if(Game.gameInProgress){
			print("game in progress");
			
			startScreen.SetActive(false);
			Tick.pause = false;
			print("unpause");
			
			Events.instance.eventsOn = true;
			DecisionControl.instance.decisionsOn = true;
			DecisionControl.instance.crisesOn = true;
			
			Influence.DestroyPins();
			Election.instance.panel.SetActive(true);
			Election.instance.runElection = true;
			
			//world
			Support.Calculate();
			Tips.instance.NationalTips();
			
			Name.instance.NamePanel.SetActive(false);
			Name.instance.HelloPanel.SetActive(false);

			WriteText.instance.Stop();
		}
		//new-game
		else{
			print("game not in progress");
			Tick.pause = true;
			Setup();
		}//else
		
		// A returning player gets the tutorial turned off unless a game is being resumed; the
		// animator flag is kept in step with runTutorial.
		if(Game.gamesPlayed > 0){
			if(!Game.gameInProgress){
				Tutorial.instance.runTutorial = false;
			}
			if(Anim.GetBool("ON")){
				Anim.SetBool("ON", false);
				print("startOFF");
			}
		}//if change tutorial state
		else{
			Tutorial.instance.runTutorial = true;
			if(!Anim.GetBool("ON")){
				Anim.SetBool("ON", true);
				print("startON");
			}
		}
	}//Start
	

	/* this is called at the beginning of the game to set the game up to receive player input
	 * It puts the player at day 0 while within tje game state
	 * Shows the start screen
	 * rests global variables*/
	public void Setup(){
		Ending.instance.storyPanel.SetActive(false);
		startScreen.SetActive(true);
		sharePanel.SetActive(false);
		electionPanel.SetActive(false);
		achievementPanel.SetActive(false);
		Tutorial.instance.tutorialPanel.SetActive(false);
		//param-game
		Game.Day = 0;
		Game.Over = true;
		//technical
		print("load_setup");
		Tick.pause = true;
	}//Setup

	/* toggles the tutorial state and changes the animation state between on and off*/
	public void tutorialToggle(){
		//turn tutorial off
		if(Anim.GetBool("ON")){
			Tutorial.instance.runTutorial = false;
			Anim.SetBool("ON", false);
			print("toggleOFF");
		}
		//turn tutorial on
		else{
			Tutorial.instance.runTutorial = true;
			Anim.SetBool("ON", true);
			print("toggleON");
		}
	}//tutorialToggle

	/* this is called only at the very begenning of the game, after the player decides on whether they wish to recieve the tutorial
	 * - if the player wants to run through the tutorial then they are put into the tutorial mode
	 * - if the player does not want to go through the tutorial then they are appropriately set into the game state
	 * THis method creates a set of base line conditions for the game state uprespoective of the tutorial
	 */
	public void NewGame(){
		//tutorial-state
		if(!Tutorial.instance.runTutorial){
			print("load_newgame_normal");
			//game controls
			Effects.instance.FadeIn();
			//time
			Tick.pause = false;
			//tutorial
			Tutorial.instance.tutorialPanel.SetActive(false);
			//events
			Events.instance.eventsOn = true;
			DecisionControl.instance.decisionsOn = true;
			DecisionControl.instance.crisesOn = true;
			//param-influence
			Revolution.Amount = 0.0f;
			Influence.Amount = 0.0f;
			Influence.Reserve = 0.0f;
			// Increasing by 0 only updates the HUD text and fill to the new Amount of 0.
			Influence.Increase(0.0f);
			//UI-scoreboard-HUD-UI
			Election.instance.panel.SetActive(true);
			Election.instance.runElection = true;
			//UI-lock
			Tutorial.instance.controlPanelButton.enabled = true;
			Tutorial.instance.controlPanelIcon.enabled = true;
			Tutorial.instance.lockImage.SetActive(false);
			//UI-voteGroup
			Tutorial.instance.voteGroup.SetActive(true);
		}//if
		else{
			print("load_newgame_tutorial");
			Tick.pause = true;
			// The tutorial starts with 7 influence so its early steps can be completed.
			Influence.Amount = 7.0f;
			Influence.Total = 7.0f;
			//events
			Events.instance.eventsOn = false;
			//tutorial
			Tutorial.instance.tutorialPanel.SetActive(true);
			DecisionControl.instance.decisionsOn = false;
			DecisionControl.instance.crisesOn = false;
			//HUD-UI-ElectionPanel
			Election.instance.panel.SetActive(false);
			Election.instance.runElection = false;
			//UI-lock
			Tutorial.instance.controlPanelButton.enabled = false;
			Tutorial.instance.controlPanelIcon.enabled = false;
			Tutorial.instance.lockImage.SetActive(true);
			//UI-voteGroup
			Tutorial.instance.voteGroup.SetActive(false);

			WriteText.instance.printObject(Tutorial.instance.steps[Tutorial.instance.tutorialStep]);
		}
		//tutorialBreaks
		StartCoroutine(Tutorial.instance.TutorialBreak());
		//param-game
		Game.gamesPlayed++;
		print("gamesPlayed " + Game.gamesPlayed);
		//HUD-press
		Tick.instance.prompt = false;
		//influence-pin
		GameObject[] influencePins = GameObject.FindGameObjectsWithTag("Pin");
			for (int i = 0; i < influencePins.Length; i ++){
			Destroy(influencePins[i]);
		}
		//protest-pin
		GameObject[] protestPins = GameObject.FindGameObjectsWithTag("ProtestPin");
			for (int i = 0; i < protestPins.Length; i ++){
			Destroy(protestPins[i]);
		}
		//event-wall
		GameObject[] eventPins = GameObject.FindGameObjectsWithTag("Event");
			for (int i = 0; i < eventPins.Length; i ++){
			Destroy(eventPins[i]);
		}
		//technical
		Tick.instance.Reset();
		//world
		Support.Calculate();
		DecisionControl.instance.Reset();
		Tips.instance.NationalTips();
		//HUD-UI
		startScreen.SetActive(false);
		Name.instance.NamePanel.SetActive(false);
		Name.instance.HelloPanel.SetActive(false);
		//param-game
		Game.Over = false;
		Game.gameInProgress = true;
		Game.SaveGame();
        Effects.instance.FadeOutFunction();
	}//NewGame


	/// <summary>
	/// Puts every system back to its start values and shows the start screen; the save is not
	/// written here.
	/// </summary>
	public void reset() {
		print("load_reset");
		//technical
		Support.instance.Reset();
		Revolution.instance.Reset();
		Influence.instance.Reset();
		Power.instance.Reset();
		//events 
		Events.instance.Reset();
		//world
		Ideology.instance.Reset();
		Election.instance.Reset();
		//HUD-UI
		Timeline.instance.Reset();
		//technical
		Tutorial.instance.Reset();
		Tick.instance.Reset();
		foreach(Region r in Game.regions){
			r.Reset();
		}
		foreach(Tech t in Game.techs){
			t.got = false;
			t.known = false;
		}
		TechControl.instance.Reset();
		//time
		Tick.pause = true;
		// The in-game calendar begins at the device's current local time.
		Tick.date = System.DateTime.Now;
		//param-game
		Game.Day = 0;
		Game.gameInProgress = false;
		Events.instance.eventsOn = true;
		//param-influence
		Influence.Amount = 0.0f;
		Influence.Total = 0.0f;
		//param-support
		Support.SupportAmount = 0.1f;
		Support.OppositionAmount = 0.1f;
		//difficulty
		Difficulty.instance.Reset();

		// Setup runs last; it sets Game.Over and pauses the clock again.
		Setup();

		}//reset
	
	public void EndGame(){
		if(Game.gamesPlayed > 0){
			Tutorial.instance.runTutorial = false;
			if(Anim.GetBool("ON")){
				Anim.SetBool("ON", false);
				print("endOFF");
			}
		}
		else{
			Tutorial.instance.runTutorial = true;
			if(!Anim.GetBool("ON")){
				Anim.SetBool("ON", true);
				print("endON");
			}
		}
	}//EndGame

	public void achieveOpen() {
		AchievementControl.instance.render();
		achievementPanel.SetActive(true);
	}//achieveOpen

	public void achieveClose() {
		achievementPanel.SetActive(false);
	}//achieveClose
	
}//class
