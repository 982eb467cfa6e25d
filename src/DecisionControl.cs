/*
 * Runs the game's event flow. Each tick, Increase advances a decision counter and a crisis timer.
 * When the counter reaches Cap, a random entry from the DecisionConfigs JSON is tested against
 * ideology, control and support values and, if it passes, placed as a pin on the chart. While
 * crisesOn is set, crises from CrisisConfigs are tested on every tick and opened straight into the
 * panel. Create fills the panel and pauses the tick, DecisionTime shows both options with their
 * effect bars and rewards, and Action applies the chosen option, saves and resumes ticking.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using Random = UnityEngine.Random;

public class DecisionControl: MonoBehaviour
{
	public GameObject TextGroup;
	public GameObject DecisionGroup;

	public Text titleText;
	public Text descriptionText;
	
	public Text optionA;
	public Text optionB;
	
	public Text maxCapText;

	public GameObject optionBPanel;

	private int optionNum;

	/// <summary>
	/// Option column indices (0 to 3) chosen in Create and read by DecisionTime, chooseOptionA and
	/// chooseOptionB, so Create must run first.
	/// </summary>
	private int A;
	private int B;

	public Image supportAFill;
	public Image supportBFill;
	public Image backingAFill;
	public Image backingBFill;
	public Image powerAFill;
	public Image powerBFill;

	public GameObject DecisionPanel;

	public int myDecision;

	public GameObject techRewardA;
	public GameObject techRewardB;
	public Image techIconA;
	public Image techIconB;
	public GameObject frameControlA;
	public GameObject frameControlB;
	public GameObject framePolicyA;
	public GameObject framePolicyB;
	public Text techNameA;
	public Text techNameB;
	Election election;
	Display display;

	/// <summary>
	/// Rate counts ticks toward Cap, and reaching Cap triggers a decision attempt. maxCap is the
	/// value Cap returns to after a decision is placed.
	/// </summary>
	float Rate;
	float Cap;
	float maxCap;
	float crisisTimer;
	/// <summary>
	/// Result of the most recent checkConditions call, read straight after it by checkCrisis and
	/// pickDecision.
	/// </summary>
	bool trigger;
	float supportGrowth;
	
	float powerGrowth;
	float powerBoost;

	float oppositionGrowth;
	float influenceGrowth;
	float influenceBoost;
	int level;
	public int govLevel;

	string Title;
	string Description;

	string eventText;

	Vector2 littleVector;

	/// <summary>
	/// One flag per DecisionConfigs entry. pickDecision only reads these flags and never sets them.
	/// </summary>
	public bool[] decisionTriggered;
	bool[] crisisTriggered;

	public GameObject decisionPin;
	public GameObject chartPanel;

	bool myChoiceIsA;

	public bool decisionsOn;
	public bool crisesOn;


	string jsonString;
	JsonData DecisionConfigs;

	string crisisString;
	JsonData CrisisConfigs;

	/// <summary>
	/// Points at DecisionConfigs or CrisisConfigs and tells checkConditions, Options, Create,
	/// DecisionTime and Action which registry myDecision and i index into.
	/// </summary>
	JsonData ChoiceConfigs;


	public Image choiceIconA;
	public Image choiceIconB;
	public Sprite[] choiceIcons;

	public static DecisionControl instance;

	void Awake()
	{
		instance = this;
		DecisionPanel.SetActive(true);
	}

	public void Start()
	{
		//load registry of decisions
		jsonString = Resources.Load<TextAsset> ("DecisionConfigs").text;
		DecisionConfigs = JsonMapper.ToObject(jsonString);
		
		//load registry of crises
		crisisString = Resources.Load<TextAsset> ("CrisisConfigs").text;
		CrisisConfigs = JsonMapper.ToObject(crisisString);

		decisionsOn = false;
		crisesOn = false;

		election = GetComponent<Election>();
		display = GetComponent<Display>();

		// Awake showed the panel, so it is active only between Awake and this point.
		DecisionPanel.SetActive(false);

		Rate = 0f;
		crisisTimer = 0f;
		// With 150, a decision attempt happens every 150 Increase calls until MoveEventSlider
		// changes it.
		maxCap = 150f;
		Cap = maxCap;

		//blank out text
		optionA.text = string.Empty;
		optionB.text = string.Empty;

		//which decisions have been triggered
		decisionTriggered = new bool[DecisionConfigs["Decisions"].Count];
		// The crisis registry also keeps its entries under the "Decisions" key.
		crisisTriggered = new bool[CrisisConfigs["Decisions"].Count];

		for(int i=0; i<decisionTriggered.Length; i++)
		{
			decisionTriggered[i] = false;  
		}

		for(int i=0; i<crisisTriggered.Length; i++)
		{
			crisisTriggered[i] = false;  
		}
	}

	public void Reset()
	{
		// Only the counters are cleared; Cap and the triggered flags stay as they are.
		Rate = 0f;
		crisisTimer = 0f;
	}

	public void Increase()
	{
		// Nothing advances while decisionsOn is false, which is how Start and Create leave it.
		if(decisionsOn)
		{
			Rate++;
			if(Rate >= Cap)
			{
				pickDecision();
				Rate = 0f;
			}

			crisisTimer++;


			// crisisTimer grows by 1 per call, so a threshold of 1 means a check on every call
			// while crises are on; while they are off the timer keeps counting, and the first call
			// after they return checks at once.
			if(crisisTimer >= 1f && crisesOn)
			{
				checkCrisis();
				crisisTimer=0f;
				
			}
			
		}

	}

	/// <summary>
	/// Each crisis fires at most once per session. Only the first crisis that matches on a tick
	/// opens; the others are checked again on the ticks after it is answered.
	/// </summary>
	void checkCrisis()
	{
		ChoiceConfigs = CrisisConfigs;

		for(int i=0; i<ChoiceConfigs["Decisions"].Count; i++)
		{
			if(!crisisTriggered[i])
			{
				checkConditions(i);
			}

			// An already triggered crisis is skipped by the first check, and trigger may still
			// hold a stale value from an earlier index, so the flag is tested again here.
			if(!crisisTriggered[i] && trigger)
			{
				Create(i);
				crisisTriggered[i] = true;
				break;
			}
		}
		// Decision pins open through Create too, so the decisions are read again unless a crisis
		// opened.
		if(crisesOn) ChoiceConfigs = DecisionConfigs;
	}
	
	void pickDecision()
	{	
		ChoiceConfigs = DecisionConfigs;
		// The integer Random.Range excludes its maximum, so any index from 0 to Length-1 can come
		// up, including decisions already triggered.
		int i = Random.Range(0, decisionTriggered.Length);
		
		
		// An already triggered decision skips the check and is not shown again.
		if(!decisionTriggered[i])
		{
			checkConditions(i);
		}
		
		if(trigger && !decisionTriggered[i])
		{
			CreateDecision(i);
		}
		else
		{
			// On a miss, Cap becomes 1 and Increase resets Rate to 0, so the very next tick tries
			// another random decision. Example: with Cap 150, the attempt comes after 150 ticks,
			// then retries come every tick until one passes.
			Cap = 1f;
			return;
		}
	}

	void checkConditions(int i)
	{
		// Title is set here as a side effect; Create sets it again from the same registry.
		Title = ChoiceConfigs["Decisions"][i]["title"].ToString();

		// All nine thresholds must be met (>=), each read from element 0 of its array. Elements 1
		// and 2 hold the option conditions read by Options.
		if(Ideology.nationalismCount >= float.Parse(ChoiceConfigs["Decisions"][i]["nationalist"][0].ToString()) &&
		   Ideology.capitalismCount >= float.Parse(ChoiceConfigs["Decisions"][i]["capitalist"][0].ToString()) &&
		   Ideology.socialismCount >= float.Parse(ChoiceConfigs["Decisions"][i]["socialist"][0].ToString()) &&
		   
		   TechControl.churchControl >= float.Parse(ChoiceConfigs["Decisions"][i]["church"][0].ToString()) &&
		   TechControl.mediaControl >= float.Parse(ChoiceConfigs["Decisions"][i]["media"][0].ToString()) &&
		   TechControl.armyControl >= float.Parse(ChoiceConfigs["Decisions"][i]["army"][0].ToString()) &&
		   TechControl.policeControl >= float.Parse(ChoiceConfigs["Decisions"][i]["police"][0].ToString()) &&
		   TechControl.criminalControl >= float.Parse(ChoiceConfigs["Decisions"][i]["crime"][0].ToString()) &&
		   TechControl.ControlCount >= float.Parse(ChoiceConfigs["Decisions"][i]["control"][0].ToString()))
		{
			// "-1" means the entry has no extra keyword condition.
			if(ChoiceConfigs["Decisions"][i]["keyword"][0].ToString() == "-1")
			{
				trigger = true;
				return;
			}


			if(ChoiceConfigs["Decisions"][i]["keyword"][0].ToString() == "majority" && Support.SupportAmount > Support.OppositionAmount)
			{
				trigger = true;
				return;
			}
			// Needs at most 10 ticks left in the election period and support within 0.05 of
			// opposition. Example: support 0.50 against opposition 0.52 passes, since 0.50 > 0.47
			// and 0.50 < 0.57.
			if(ChoiceConfigs["Decisions"][i]["keyword"][0].ToString() == "close election" && Election.period - Election.count <=10f && Support.SupportAmount > Support.OppositionAmount -0.05f && Support.SupportAmount < Support.OppositionAmount +0.05f)
			{
				trigger = true;
				return;
			}
			
			// These keywords require the named control to be exactly zero.
			if(ChoiceConfigs["Decisions"][i]["keyword"][0].ToString() == "noMedia" && TechControl.mediaControl == 0)
			{
				trigger = true;
				return;
			}
			if(ChoiceConfigs["Decisions"][i]["keyword"][0].ToString() == "noChurch" && TechControl.churchControl == 0)
			{
				trigger = true;
				return;
			}
			if(ChoiceConfigs["Decisions"][i]["keyword"][0].ToString() == "noArmy" && TechControl.armyControl == 0)
			{
				trigger = true;
				return;
			}
			if(ChoiceConfigs["Decisions"][i]["keyword"][0].ToString() == "noPolice" && TechControl.policeControl == 0)
			{
				trigger = true;
				return;
			}
			if(ChoiceConfigs["Decisions"][i]["keyword"][0].ToString() == "noCrime" && TechControl.criminalControl == 0)
			{
				trigger = true;
				return;
			}
			if(ChoiceConfigs["Decisions"][i]["keyword"][0].ToString() == "noSecurity" && TechControl.securityControl == 0)
			{
				trigger = true;
				return;
			}
						
		}	
		// Reached when any threshold fails or the keyword matches none of the cases, including
		// keywords spelled differently.
		trigger = false;
	}


	public void CreateDecision(int i)
	{

		// Restores the normal interval after Cap = 1 retries.
		Cap = maxCap;
		// Crises stay off until Action turns them back on. decisionsOn is left on, so the decision
		// counter keeps running while the pin waits.
		crisesOn = false;
		
		GameObject statusPinRef = Instantiate(decisionPin);
		statusPinRef.transform.SetParent (chartPanel.transform, false);
		Decision pinRef = statusPinRef.GetComponent<Decision>();
		

		//set location
		// region, location
		if(int.Parse(DecisionConfigs["Decisions"][i]["region"].ToString()) >= 0)
		{
			int k = int.Parse(DecisionConfigs["Decisions"][i]["region"].ToString());
			// The integer Random.Range gives offsets of -90 to 89 on x and -30 to 119 on y around
			// the region's local position.
			littleVector = 
			new Vector2( Random.Range(-90, 90)+ Game.regions[k].transform.localPosition.x,
			             Random.Range(-30, 120)+ Game.regions[k].transform.localPosition.y);
			             
			pinRef.region = Game.regions[int.Parse(DecisionConfigs["Decisions"][i]["region"].ToString())];
		}
		
		else
		{
			
			int j = Random.Range(0, Game.regions.Length);
			littleVector = 
			new Vector2( Random.Range(-90, 90)+ Game.regions[j].transform.localPosition.x,
			             Random.Range(-30, 120)+ Game.regions[j].transform.localPosition.y);
			             
			pinRef.region = Game.regions[j];
		}
		             
	    statusPinRef.transform.localPosition = littleVector;
  
		OrderPins.instance.Order();
	
		statusPinRef.SetActive(true);
		
		// Links the pin to this DecisionConfigs index.
		pinRef.i = i;
	}
	


	/// <summary>
	/// Sets one preview bar from the chosen option's column. Only the "supportGrowth" case uses
	/// denom; the other two divide by fixed maxima. Image.fillAmount clamps the result to 0..1.
	/// </summary>
	void Feedback(int choice, int i, string resource, Image fillMask, float denom)
	{
		if(resource == "influence")
		{
			// Example: influenceGrowth 5 with maxBacking 10 gives 0.5, and influenceBoost 3 adds
			// 3/15 = 0.2, for 0.7.
			fillMask.fillAmount = float.Parse(ChoiceConfigs["Decisions"][i]["influenceGrowth"][choice].ToString()) / TechControl.instance.maxBacking;
			fillMask.fillAmount += float.Parse(ChoiceConfigs["Decisions"][i]["influenceBoost"][choice].ToString()) / 15;    
		}
		if(resource == "power")
		{
			fillMask.fillAmount = float.Parse(ChoiceConfigs["Decisions"][i]["powerGrowth"][choice].ToString()) / TechControl.instance.maxPowerIncrement;
			fillMask.fillAmount += float.Parse(ChoiceConfigs["Decisions"][i]["powerBoost"][choice].ToString()) / TechControl.instance.maxPowerBoost;
		}
		
		if(resource == "supportGrowth")
		{
			// Example: supportGrowth 4 with a denom of 8 fills half the bar.
			fillMask.fillAmount = float.Parse(ChoiceConfigs["Decisions"][i][resource][choice].ToString()) / denom;

		}
	}
	
	
	/// <summary>
	/// Returns Op2 if condition set conditions is met, and Op1 otherwise. So A is option 0 or 1,
	/// and B is option 2 or 3. Thresholds and keywords are read from ChoiceConfigs.
	/// </summary>
	int Options(int Op1, int Op2, int conditions, int i)
	{
		
		optionNum = Op1;
		
		// Uses the same nine thresholds as checkConditions but reads column conditions: 1 for
		// option A, 2 for option B.
		if(Ideology.nationalismCount >= float.Parse(ChoiceConfigs["Decisions"][i]["nationalist"][conditions].ToString()) &&
		   Ideology.capitalismCount >= float.Parse(ChoiceConfigs["Decisions"][i]["capitalist"][conditions].ToString()) &&
		   Ideology.socialismCount >= float.Parse(ChoiceConfigs["Decisions"][i]["socialist"][conditions].ToString()) &&
		   
		   TechControl.churchControl >= float.Parse(ChoiceConfigs["Decisions"][i]["church"][conditions].ToString()) &&
		   TechControl.mediaControl >= float.Parse(ChoiceConfigs["Decisions"][i]["media"][conditions].ToString()) &&
		   TechControl.armyControl >= float.Parse(ChoiceConfigs["Decisions"][i]["army"][conditions].ToString()) &&
		   TechControl.policeControl >= float.Parse(ChoiceConfigs["Decisions"][i]["police"][conditions].ToString()) &&
		   TechControl.criminalControl >= float.Parse(ChoiceConfigs["Decisions"][i]["crime"][conditions].ToString()) &&
		   TechControl.ControlCount >= float.Parse(ChoiceConfigs["Decisions"][i]["control"][conditions].ToString()))
		{
			if(ChoiceConfigs["Decisions"][i]["keyword"][conditions].ToString() == "-1")
			{
				optionNum = Op2;
			}
			else
			{
				// Each keyword is tested on its own without returning early; any match switches
				// the result to Op2, and no match leaves Op1.
				if(ChoiceConfigs["Decisions"][i]["keyword"][conditions].ToString() == "majority" && Support.SupportAmount > Support.OppositionAmount)
				{
					optionNum = Op2;
				}
			
				if(ChoiceConfigs["Decisions"][i]["keyword"][conditions].ToString() == "close election" && Election.period - Election.count <=10f && Support.SupportAmount > Support.OppositionAmount -0.05f && Support.SupportAmount < Support.OppositionAmount +0.05f)
				{
					optionNum = Op2;
				}
			
				if(ChoiceConfigs["Decisions"][i]["keyword"][conditions].ToString() == "high backing" && Influence.Growth >= 1f)
				{//influence boost
					optionNum = Op2;
				}
			
				if(ChoiceConfigs["Decisions"][i]["keyword"][conditions].ToString() == "noNationalist" && Ideology.nationalismCount < 1 && Support.SupportAmount > Support.OppositionAmount)
				{
					optionNum = Op2;
				}
			
				// This keyword tests whether the tech is affordable, while the three keywords
				// below test whether it is already owned.
				if(ChoiceConfigs["Decisions"][i]["keyword"][conditions].ToString() == "Gagging Orders" && Influence.Amount >= GameObject.Find("Gagging Orders").GetComponent<Tech>().influenceCost)
				{
					optionNum = Op2;
				}
			
				if(ChoiceConfigs["Decisions"][i]["keyword"][conditions].ToString() == "Wire Tapping" && GameObject.Find("Wire Tapping").GetComponent<Tech>().got)
				{
					optionNum = Op2;
				}
			
				if(ChoiceConfigs["Decisions"][i]["keyword"][conditions].ToString() == "Protection Rackets" && GameObject.Find("Protection Rackets").GetComponent<Tech>().got)
				{
					optionNum = Op2;
				}
			
				if(ChoiceConfigs["Decisions"][i]["keyword"][conditions].ToString() == "Personal Boydguard" && GameObject.Find("Personal Bodyguard").GetComponent<Tech>().got)
				{
					optionNum = Op2;
				}	
			
			}



		}
	
		
		return optionNum;
	}
	
	/// <summary>
	/// Picks the option's icon. Options 0 and 2 get the neutral sprite; option 1 uses icons[0] and
	/// option 3 uses icons[1] from the entry.
	/// </summary>
	void chooseIcon(Image choiceIcon, int option, int i)
	{
		choiceIcon.color = Color.black;
		int j=0;
		string iconName;
		
		if(option==1)
		{
			j=0;
		}
		else if(option==3)
		{
			j=1;
		}
		
		if(option == 0 || option ==2)
		{
			// Index 10 of choiceIcons holds the neutral icon; indices 0 to 9 match the names in
			// the switch below.
			choiceIcon.sprite = choiceIcons[10];
			print ("neutral icon");			
		}
		else
		{
			iconName = ChoiceConfigs["Decisions"][i]["icons"][j].ToString();
			print (iconName);
			
				 // A name not listed leaves the previous sprite in place, tinted black.
				 switch(iconName)
				 {
				 
				 case"majority":
				 choiceIcon.sprite = choiceIcons[0];
				 break;
				 
				 case"nationalist":
				 choiceIcon.sprite = choiceIcons[1];
				 break;
				 
				 case"socialist":
				 choiceIcon.sprite = choiceIcons[2];
				 break;
				 
				 case"capitalist":
				 choiceIcon.sprite = choiceIcons[3];
				 break;
				 
				 case"army":
				 choiceIcon.sprite = choiceIcons[4];
				 break;
				 
				 case"police":
				 choiceIcon.sprite = choiceIcons[5];
				 break;
				 
				 case"security":
				 choiceIcon.sprite = choiceIcons[6];
				 break;
				 
				 case"media":
				 choiceIcon.sprite = choiceIcons[7];
				 break;
				 
				 case"church":
				 choiceIcon.sprite = choiceIcons[8];
				 break;
				 
				 case"crime":
				 choiceIcon.sprite = choiceIcons[9];
				 break;
				 
				 
				 
				 }
		}
	
	
	}

	/// <summary>
	/// Opens the panel for entry i of ChoiceConfigs. A, B and myDecision set here are what
	/// DecisionTime and Action read later, so this must run first.
	/// </summary>
	public void Create(int i)
	{
		// Both timers stop while the panel is open; only Action turns them back on.
		crisesOn=false;
		decisionsOn=false;
	
		A = Options(0, 1, 1, i);
		B = Options(2, 3, 2, i);
		
		chooseIcon(choiceIconA, A, i);
		chooseIcon(choiceIconB, B, i);
	
		
		DecisionPanel.SetActive(true);
		Influence.DestroyPins();
		// The game clock stays paused until Action resumes it.
		Tick.pause = true;
		
		myDecision = i;
	
		DecisionGroup.SetActive(false);
		TextGroup.SetActive(true);
		

		Title = ChoiceConfigs["Decisions"][i]["title"].ToString();
		Description = ChoiceConfigs["Decisions"][i]["description"].ToString();
		titleText.text = Title;
		descriptionText.text = Description;

		
		WriteText.instance.printText(descriptionText);
	}
	
	/// <summary>
	/// Switches from the description to the choice view for the entry stored by Create, filling
	/// option text, preview bars and reward badges for A and B.
	/// </summary>
	public void DecisionTime()
	{
		int i = myDecision;
	
		DecisionGroup.SetActive(true);
		TextGroup.SetActive(false);

		optionA.text = ChoiceConfigs["Decisions"][i]["options"][A].ToString();

		optionB.text = ChoiceConfigs["Decisions"][i]["options"][B].ToString();


		// Support bars divide by maxSupport; the 15 and maxPowerBoost passed below are ignored by
		// Feedback's influence and power cases.
		Feedback(A, i, "supportGrowth", supportAFill, TechControl.instance.maxSupport);
		Feedback(B, i, "supportGrowth", supportBFill, TechControl.instance.maxSupport);

		Feedback(A, i, "influence", backingAFill, 15);
		Feedback(B, i, "influence", backingBFill, 15);

		Feedback(A, i, "power", powerAFill, TechControl.instance.maxPowerBoost);
		Feedback(B, i, "power", powerBFill, TechControl.instance.maxPowerBoost);
		
		string techName;
		Sprite techIcon;


		//if a special reward is on for option A, sets techRewardA to true.
		 if((techName=ChoiceConfigs["Decisions"][i]["specialReward"][A].ToString()).Length > 0)
		 {
			 techRewardA.SetActive(true);
			 techNameA.text = techName;
			 // The frame follows the matching tech's techType. If no tech title matches, both
			 // frames keep their earlier state.
			 foreach(Tech tech in Game.techs)
			 {
				 if(tech.Title == techName)
				 {
					 if(tech.techType == "Policy")
					 {
						 framePolicyA.SetActive(true);
						 frameControlA.SetActive(false);
					 }
					 
					 else
					 {
						 framePolicyA.SetActive(false);
						 frameControlA.SetActive(true);
					 }
				 }
			 }
			 // An icon is set only when a sprite name matches; otherwise the badge keeps its
			 // earlier sprite.
			 foreach(Sprite spr in Tips.instance.icons)
			 {
			 	if(spr.name == techName)
				{
					techIconA.sprite = spr;
				}
			 }
		 }
		 
		 
		 //else disable techRewardA.
		 else
		 {
			 techRewardA.SetActive(false);
		 }
		 
		 
		//Same as last block but for B
		 if((techName=ChoiceConfigs["Decisions"][i]["specialReward"][B].ToString()).Length > 0)
		 {
			 techRewardB.SetActive(true);
			 techNameB.text = techName;
			 
			  foreach(Tech tech in Game.techs)
			 {
				 if(tech.Title == techName)
				 {
					 if(tech.techType == "Policy")
					 {
						 framePolicyB.SetActive(true);
						 frameControlB.SetActive(false);
					 }
					 
					 else
					 {
						 framePolicyB.SetActive(false);
						 frameControlB.SetActive(true);
					 }
				 }
			 }
			 
			 foreach(Sprite spr in Tips.instance.icons)
			 {
			 	if(spr.name == techName)
				{
					techIconB.sprite = spr;
				}
			 }
		 }
		 else
		 {
			 techRewardB.SetActive(false);
		 }
		 
		
	}
	

	public void chooseOptionA()
	{
		Action(A);
	}

	public void chooseOptionB()
	{
		Action(B);
	}
	
	/// <summary>
	/// Returns from the choice view to the description view without applying anything.
	/// </summary>
	public void GoBack()
	{
		DecisionGroup.SetActive(false);
		TextGroup.SetActive(true);
	}

	/// <summary>
	/// Applies option column choice of entry myDecision, then closes the panel, unpauses and saves.
	/// </summary>
	void Action(int choice)
	{
		int i = choice;
	
		supportGrowth = float.Parse(ChoiceConfigs["Decisions"][myDecision]["supportGrowth"][i].ToString());
		
		influenceGrowth = float.Parse(ChoiceConfigs["Decisions"][myDecision]["influenceGrowth"][i].ToString());
		influenceBoost = float.Parse(ChoiceConfigs["Decisions"][myDecision]["influenceBoost"][i].ToString());
		
		oppositionGrowth = float.Parse(ChoiceConfigs["Decisions"][myDecision]["oppositionGrowth"][i].ToString());
		
		powerGrowth = float.Parse(ChoiceConfigs["Decisions"][myDecision]["powerGrowth"][i].ToString());
		powerBoost = float.Parse(ChoiceConfigs["Decisions"][myDecision]["powerBoost"][i].ToString());
		
		string techName;
		//Apply any free tech techs
		if((techName = ChoiceConfigs["Decisions"][myDecision]["specialReward"][i].ToString()).Length > 0)
		{
			if(techName == "control cost")
			{
				TechControl.ControlCount++;
			}
			
			//region effects - support boosts
			else if(techName == "Cosmopolis")
			{
				GameObject regionObject = GameObject.Find("Cosmopolis");
				Region region = regionObject.GetComponent<Region>();
				region.localSupport += 0.1f;
			}
			
			else if(techName == "The Stacks")
			{
				GameObject regionObject = GameObject.Find("The Stacks");
				Region region = regionObject.GetComponent<Region>();
				region.localSupport += 0.1f;
			}
			
			else if(techName == "Heartlands")
			{
				// The reward key "Heartlands" maps to the object named "The Heartlands".
				GameObject regionObject = GameObject.Find("The Heartlands");
				Region region = regionObject.GetComponent<Region>();
				region.localSupport += 0.1f;
			}
			
			else if(techName == "HeartlandsCosmopolis")
			{
				// Raises Heartlands support by 0.1 and lowers Cosmopolis support by 0.05.
				GameObject regionObject = GameObject.Find("The Heartlands");
				Region region = regionObject.GetComponent<Region>();
				region.localSupport += 0.1f;
				
				regionObject = GameObject.Find("Cosmopolis");
				region = regionObject.GetComponent<Region>();
				region.localSupport -= 0.05f;
			}
		
			else if(techName == "rigElection")
			{
				election.rig = true;
				
			}	
			
			//fervour effects
			else if(techName == "fervourDump")
			{
				Revolution.Amount -= 30f;				
			}
			
			else
			{
				Tech tech = GameObject.Find(techName).GetComponent<Tech>();
				
				// A tech already owned gets nothing more; otherwise it is marked known and its
				// effects run.
				if(tech.got == false)
				{
					tech.known = true;
					tech.Effects();
				}
			}
			
		}
	
		//Add the growth values and boost values to real counters
		Influence.Increase(influenceBoost);
		// Growth values are stored as percentages. Example: an influenceGrowth of 5 adds 0.05 to
		// Influence.Growth.
		Influence.Growth += influenceGrowth/100;
		
		Support.SupportGrowth += supportGrowth/100;
		Support.OppositionGrowth += oppositionGrowth/100;

		Power.increment += powerGrowth;
		foreach(Region region in Game.regions)
		{
			// The power boost is scaled by Power.Max and added to every region. Example: a
			// powerBoost of 10 with Power.Max 100 adds 0.1 to each region's localPower.
			region.localPower += powerBoost/Power.Max;
		}

		crisesOn=true;
		decisionsOn=true;
		// Resets the registry so the next Create from a decision pin reads decisions, including
		// after a crisis.
		ChoiceConfigs = DecisionConfigs;

		DecisionPanel.SetActive(false);
		Tick.pause = false;
		print("unpause");
		Game.SaveGame();

	}

	/// <summary>
	/// Sets both the interval and the current Cap, so the change takes effect on the next attempt.
	/// The label rounds to whole numbers, so 87.6 shows as "88".
	/// </summary>
	public void MoveEventSlider(float value)
	{
		maxCapText.text = value.ToString("0");

		maxCap = value;
		Cap = value;
	}

}
