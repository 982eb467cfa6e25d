using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Runs a scripted tutorial as a list of step objects advanced by nextStep. TutorialBreak polls
/// every frame and opens the tutorial panel at three gated points in order, tracked by the `pause`
/// counter. nextStep performs the action tied to the current step's name, then hides it, advances
/// tutorialStep, saves, and types out the next step through WriteText. Steps that must let the game
/// run briefly start the Pause coroutine, which blocks the advance and calls nextStep again after a
/// real-time delay. Finishing the last step unpauses the game, turns decisions and events on, and
/// ends the polling.
/// </summary>
public class Tutorial : MonoBehaviour {

	public bool runTutorial;
	public GameObject tutorialPanel;
    public GameObject lockImage;

    public GameObject[] steps;
    /// <summary>
    /// Counts gates passed in TutorialBreak, from 0 to 3; each gate fires only at its own count.
    /// </summary>
    public int pause;
	public GameObject tutorialObject;
    public int tutorialStep;
	/// <summary>
	/// True while Pause is waiting; nextStep then runs step actions but does not advance.
	/// </summary>
	bool runTimer;
	/// <summary>
	/// Lets a timed step's action run only on its first nextStep call. The call made by Pause finds
	/// it false and just advances.
	/// </summary>
	bool stepStart;
    /// <summary>
    /// Static flag set while a guided sequence runs and cleared when the sequence hands control
    /// back.
    /// </summary>
    public static bool InProgress;

	public static Tutorial instance;
    public Image controlPanelIcon;
    public Button controlPanelButton;

    public GameObject voteGroup;

    float VeteransFundCost;
	string jsonString;
	JsonData techData;

    public AudioSource influenceAudio;
    public AudioSource buttonAudio;
    public AudioSource policyAudio;
    public AudioSource buyTechAudio;
    public AudioSource protestAudio;
    public AudioSource regionAudio;

    public GameObject policyfront; 
    public GameObject controlfront;

    void Awake () {
		instance = this;
	}

	void Start () {        
        jsonString = Resources.Load<TextAsset>("TechConfigs").text;
        techData = JsonMapper.ToObject(jsonString);
        // Cost from the first Veterans Fund entry; the first gate waits until the player holds
        // this much influence.
        VeteransFundCost = float.Parse(techData["Veterans Fund"][0]["influenceCost"].ToString());
        lockImage.SetActive(false);
    }

    /// <summary>
    /// Must run before TutorialBreak or nextStep. It shows step 0, hides the rest, and clears the
    /// gate counter, the timer flag and stepStart.
    /// </summary>
    public void Reset(){
		tutorialStep = 0;

		for (int i = 0; i < steps.Length; i++) {
			steps [i].SetActive (false);
		}

		pause = 0;
		steps [0].SetActive (true);
		runTimer = false;
		stepStart = true;
        InProgress = false;
	}

	/// <summary>
	/// StartCoroutine runs this up to its first yield at once, so runTimer is already true when the
	/// calling nextStep reaches its advance check. After the real-time wait it pauses the clock and
	/// calls nextStep, which now advances because stepStart is false.
	/// </summary>
	IEnumerator Pause(float time){
		runTimer = true;
		yield return StartCoroutine (Tick.WaitForRealSeconds (time));
		runTimer = false;
        Tick.pause = true;
		nextStep ();
	}

    public IEnumerator TutorialBreak()
    {
        while (runTutorial)
        {
            // First gate: enough influence for the Veterans Fund, more than one ideology, no drag
            // in progress, and SnapPanel's minScreenNum at 1. Every gate pauses the clock, clears
            // influence pins and shows the current step.
            if (pause == 0 && runTutorial && Influence.Amount >= VeteransFundCost && Ideology.instance.Count > 1 && !SnapPanel.instance.dragging && SnapPanel.instance.minScreenNum == 1)
            {
                print("end of pause 1");
                print("influence " + Influence.Amount);
                tutorialPanel.SetActive(true);
                steps[tutorialStep].SetActive(true);
                Influence.DestroyPins();
                lockImage.SetActive(false);
                controlPanelIcon.enabled = true;
                controlPanelButton.enabled = true;
                Tick.pause = true;
                InProgress = true;
                pause += 1;                

                WriteText.instance.printObject(steps[tutorialStep]);
            }           

            // Second gate: Election.count above 90, again with minScreenNum at 1.
            if (pause == 1 && Election.count > 90f && runTutorial && SnapPanel.instance.minScreenNum == 1)
            {
                tutorialPanel.SetActive(true);
                steps[tutorialStep].SetActive(true);
                Influence.DestroyPins();
                Tick.pause = true;
                InProgress = true;
                pause += 1;               

                WriteText.instance.printObject(steps[tutorialStep]);
            }

            // Third gate: past day 250 with no object tagged Pin. It drops a protest pin and moves
            // it to a fixed spot for Revolution2 to find by tag.
            if (pause == 2 && Game.Day > 250 && runTutorial && SnapPanel.instance.minScreenNum == 1)
            {
                GameObject[] influencePins = GameObject.FindGameObjectsWithTag("Pin");
                if (influencePins.Length == 0)
                {
                    tutorialPanel.SetActive(true);
                    steps[tutorialStep].SetActive(true);
                    Influence.DestroyPins();
                    Tick.pause = true;
                    InProgress = true;

                    Protests.instance.DropPin();
                    tutorialObject = GameObject.FindGameObjectWithTag("ProtestPin");
                    tutorialObject.transform.localPosition = new Vector2(240, 400);

                    pause += 1;

                    WriteText.instance.printObject(steps[tutorialStep]);                          
                }
            }
            // Yields once per frame; the loop ends when runTutorial is cleared.
            yield return null;
	    }
	}

	public void nextStep(){

        // A tap while text is still typing only completes the text; the next tap advances.
        if (WriteText.printing)
        {
            WriteText.instance.Stop();
        }

        else { 

    		// Influence2 sets a reserve of 3 and drops a pin at a fixed position so Influence3 can
    		// find it by tag.
    		if (steps [tutorialStep].name == "Influence2"){
                InProgress = true;
                Influence.Reserve = 3;

                Influence.instance.DropPin(false);
                tutorialObject = GameObject.FindGameObjectWithTag ("Pin");
                tutorialObject.transform.localPosition = new Vector2(240, 400);
            }

            // Influence3 runs the game for one real second and clicks the pin for the player.
            if (steps [tutorialStep].name == "Influence3" && stepStart) {
                stepStart = false;
                StartCoroutine (Pause (1f));
                // Unpausing right after starting Pause lets the game run during the wait; Pause
                // pauses it again before advancing.
                Tick.pause = false;

                tutorialObject = GameObject.FindGameObjectWithTag ("Pin");
                Pin pin = tutorialObject.GetComponent<Pin> ();
                pin.Click ();
                influenceAudio.Play();
            }

            if (steps[tutorialStep].name == "Ideology2"){
                SnapPanel.instance.ScrollToPolicy();
                TechControl.instance.OpenPolicy();                
                buttonAudio.Play();
                Barks.instance.foxGroupPolicy.SetActive(true);
                policyfront.SetActive(false);
            }

			// Ideology3 and Control3 find a tech's GameObject by its exact name and open its
			// details, so the object name must match.
			if (steps [tutorialStep].name == "Ideology3" && stepStart) {
				tutorialObject = GameObject.Find ("Time for Change");
				tutorialObject.GetComponent<Tech>().LoadDetails();
                policyAudio.Play();

                stepStart = false;
				StartCoroutine (Pause (0.5f));
				Tick.pause = false;
            }

            // Ideology4 buys the tech whose details Ideology3 opened.
            if (steps[tutorialStep].name == "Ideology4")
            {
                tutorialObject = GameObject.Find("Time for Change");
                tutorialObject.GetComponent<Tech>().Action();
                buyTechAudio.Play();
                SnapPanel.instance.ScrollToMap();
                SnapPanel.instance.PausePanel.SetActive(false);
                Tick.pause = true;
            }

            // Ideology5, Control5 and Election3 hide the panel and unpause. The advance below
            // still activates the next step inside the hidden panel, where it waits until
            // TutorialBreak reopens the panel at the next gate.
            if (steps[tutorialStep].name == "Ideology5"){
                tutorialPanel.SetActive(false);
                Tick.pause = false;
				Influence.Reserve = 3;
				Influence.instance.DropPin(false);
                policyfront.SetActive(true);
                InProgress = false;
            }

            // Regions1 resets the tips panel, shows Palm Coast's tip, and turns the election panel
            // and election on.
            if (steps[tutorialStep].name == "Regions1"){

                tutorialObject = GameObject.Find("Palm Coast");
                Tips.instance.NationalTips();
				tutorialObject.GetComponent<Region>().Tip();
                regionAudio.Play();

                Election.instance.panel.SetActive(true);
                Election.instance.runElection = true;
            }

            if (steps[tutorialStep].name == "Control2"){                
                SnapPanel.instance.ScrollToControl();
                TechControl.instance.OpenInvest();
                buttonAudio.Play();
                Barks.instance.foxGroupControl.SetActive(true);
                controlfront.SetActive(false);
                voteGroup.SetActive(true);
            }

			if (steps [tutorialStep].name == "Control3" && stepStart) {
			    tutorialObject = GameObject.Find ("Veterans Fund");
                tutorialObject.GetComponent<Tech>().LoadDetails();
                policyAudio.Play();
                stepStart = false;
				StartCoroutine (Pause (0.5f));
				Tick.pause = false;
            }

            if (steps[tutorialStep].name == "Control4")
            {
                tutorialObject = GameObject.Find("Veterans Fund");
                tutorialObject.GetComponent<Tech>().Action();
                buyTechAudio.Play();
                Tick.pause = true;
            }

            if (steps[tutorialStep].name == "Control5"){
				tutorialPanel.SetActive (false);
				Tick.pause = false;
				// Control5 also lets opposition grow in every region.
				foreach (Region r in Game.regions) {
					r.oppositionGrowth = true;
				}
                InProgress = false;
                controlfront.SetActive(true);
                SnapPanel.instance.ScrollToMap();
			}

            if (steps[tutorialStep].name == "Election3")
            {                
                tutorialPanel.SetActive(false);
                Tick.pause = false;
                InProgress = false;
            }

            if (steps[tutorialStep].name == "Revolution1")
            {
                InProgress = true;
            }

            // Revolution2 clicks the protest pin dropped by the third gate, again with a
            // one-second run.
            if (steps[tutorialStep].name == "Revolution2" && stepStart)
            {
                stepStart = false;
                StartCoroutine(Pause(1f));
                Tick.pause = false;

                tutorialObject = GameObject.FindGameObjectWithTag("ProtestPin");
                tutorialObject.GetComponent<ProtestPin>().Click();
                protestAudio.Play();
            }

            if (steps[tutorialStep].name == "Revolution6")
            {
                InProgress = false;
            }

            // Skipped while Pause is waiting; past the last step, the tutorial hands the game back
            // and stops polling.
            if (!runTimer)
            {
                steps[tutorialStep].SetActive(false);
                tutorialStep++;

                if (tutorialStep >= steps.Length)
                {
                    Tick.pause = false;
                    DecisionControl.instance.decisionsOn = true;
                    Events.instance.eventsOn = true;
                    runTutorial = false;
                }

                // Saves on every advance, including the final one.
                Game.SaveGame();

                if (tutorialStep < steps.Length)
                {
                    WriteText.instance.printObject(steps[tutorialStep]);
                    steps[tutorialStep].SetActive(true);
                }

                // Re-armed so the next step's timed action can run.
                stepStart = true;
            }
        }
    }
}
