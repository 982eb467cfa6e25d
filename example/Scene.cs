// The scene that the Unity editor would hold, built in code: the Canvas with the game's scripts,
// the regions, techs, achievements and tutorial steps, the prefabs and blank placeholder sprites.
// The example and the tests both build it here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {

	/// <summary>
	/// Each type here is added to the Canvas in this order and kept in scripts under its type's
	/// Name, which is how Get and Field find it; Election is left out and added by hand at the end
	/// of Build.
	/// </summary>
	static readonly Type[] controllers = {
		typeof(Tips), typeof(Display), typeof(Support), typeof(Power), typeof(Ideology), typeof(Influence),
		typeof(Revolution), typeof(Events), typeof(DecisionControl), typeof(TechControl),
		typeof(SnapPanel), typeof(Ending), typeof(CalcEnding), typeof(Load), typeof(Name), typeof(Tick),
		typeof(Protests), typeof(OrderPins), typeof(Timeline), typeof(Tutorial), typeof(WriteText), typeof(Effects),
		typeof(Difficulty), typeof(AchievementControl), typeof(Barks), typeof(Settings), typeof(Post),
		typeof(Tooltip), typeof(Save)
	};

	// "Parent: children": a child without a type takes the type of the one before it.
	static readonly string[] layout = {
		"Load.startScreen: Load.start Anim Difficulty.*",
		"Name.NamePanel: Name.inputField",
		"Name.inputField: Name.inputName",
		"Load.sharePanel: Load.shareText",
		"Election.panel: Election.electionFill govLevelIcon",
		"Election.introPanel: Election.IntroText",
		"Election.SummaryPanel: Election.NewGov titleText Description",
		"Election.ElectionPanel: Election.SupportBar OppositionBar",
		"Events.EventPanel: Events.titleText descriptionText",
		"DecisionControl.DecisionPanel: DecisionControl.TextGroup DecisionGroup",
		"DecisionControl.TextGroup: DecisionControl.titleText descriptionText",
		"DecisionControl.DecisionGroup: DecisionControl.optionA optionB choiceIconA choiceIconB techRewardA techRewardB supportAFill supportBFill backingAFill backingBFill powerAFill powerBFill",
		"DecisionControl.techRewardA: DecisionControl.techIconA techNameA frameControlA framePolicyA",
		"DecisionControl.techRewardB: DecisionControl.techIconB techNameB frameControlB framePolicyB",
		"Revolution.confirmPanel: Revolution.ConfirmMessage confirmButtonText declineButton",
		"Ending.storyPanel: Ending.outcome",
		"Ending.chartPanel: CalcEnding.*",
		"Ending.testEndingPanel: Ending.SupportSliderText ControlSliderText ArmySliderText PoliceSliderText SecuritySliderText CrimeSliderText MediaSliderText ChurchSliderText IdeologySliderText",
		"Settings.SettingsPanel: Settings.ResumeButton RestartButton GameCentreButton DecisionControl.maxCapText",
		"Tooltip.panel: Tooltip.panelText supportIcon backingIcon oppositionIcon revolutionIcon",
		"Effects.fadePanel: Effects.fadeImage",
		"Timeline.newsTicker: Timeline.newsText",
		"Barks.foxGroupPolicy: Barks.barkTextPolicy",
		"Barks.foxGroupControl: Barks.barkTextControl",
		"TechControl.TechPanel: TechControl.detailsTitle detailsText detailsInfluence detailsButtonText conditionsText conditionsGroup effectsGroup headlineImage actionButton confirm activated govLevelIcon supportBar backingBar controlBar",
		"PolicyScreen: TechControl.PolicyScroll policyDetailsTitle policyDetailsText policyConfirm policyActivated policyConditionsGroup policyEffectsGroup policyHeadlineImage govLevelIconPolicy Barks.foxGroupPolicy Tutorial.policyfront Ideology.*",
		"TechControl.policyConfirm: TechControl.policyActionButton policyButtonText policyDetailsInfluence",
		"TechControl.policyConditionsGroup: TechControl.policyConditionsText",
		"TechControl.policyEffectsGroup: TechControl.policySupportBar policyBackingBar policyControlBar",
		"ControlScreen: TechControl.InvestScroll controlDetailsTitle controlDetailsText controlConfirm controlActivated controlConditionsGroup controlEffectsGroup controlHeadlineImage govLevelIconControl ArmyAnim PoliceAnim ChurchAnim MediaAnim CrimeAnim SecurityAnim Barks.foxGroupControl Tutorial.controlfront",
		"TechControl.controlConfirm: TechControl.controlActionButton controlButtonText controlDetailsInfluence",
		"TechControl.controlConditionsGroup: TechControl.controlConditionsText",
		"TechControl.controlEffectsGroup: TechControl.controlSupportBar controlBackingBar controlControlBar",
	};

	/// <summary>
	/// The field types that Fill and Field create objects for, checked on the element type for
	/// arrays; GameObject and RectTransform fields get the object or its transform, and the rest
	/// get a new component of that type.
	/// </summary>
	static readonly Type[] uiTypes = { typeof(GameObject), typeof(Text), typeof(Image), typeof(Button), typeof(Toggle), typeof(InputField), typeof(Animator), typeof(AudioSource), typeof(RectTransform) };

	/// <summary>
	/// Each name becomes a child of Load.achievementPanel carrying an Achievements component, in
	/// this order.
	/// </summary>
	static readonly string[] achievementNames = {
		"Beloved Comrade", "Great Again", "The Invisible Hand", "God's Emissary", "Media Baron", "General Lee Speaking",
		"Big Brother", "Friend of the Force", "A Friend of Ours", "Peaceful Revolution", "Realpolitkian", "Bloodless Coup",
		"Cloak and Dagger", "Local Hero", "Unstoppable Force", "Machiavelli's Protege", "Lightning Coup", "Capital Fellow",
		"Dictator for Life", "Keys to the Country"
	};

	/// <summary>
	/// Each entry is "object name|text": the name becomes a hidden child of Tutorial.tutorialPanel
	/// and the text goes into its Text child; anything after a second bar would be dropped.
	/// </summary>
	static readonly string[] steps = {
		"Influence1|Welcome! Influence is what you spend to grow your party.",
		"Influence2|Influence appears on the map as pins. Here comes one.",
		"Influence3|Tap a pin to collect its influence.",
		"Ideology1|Influence buys policies, and policies win support.",
		"Ideology2|Swipe right to open the policy screen.",
		"Ideology3|Time for Change is a good first policy. Here are its details.",
		"Ideology4|Endorse it with your influence.",
		"Ideology5|Well done. Collect influence and endorse another policy.",
		"Regions1|Each region has its own support and demands. Here is Palm Coast.",
		"Control1|Opposition grows in every region. Control measures hold it back.",
		"Control2|Swipe left to open the control screen.",
		"Control3|The Veterans Fund wins the army to your side.",
		"Control4|Invest in it with your influence.",
		"Control5|Your control now holds back the opposition.",
		"Election1|An election is coming. Seats follow support in each region.",
		"Election2|A better result raises your government level.",
		"Election3|A higher level unlocks stronger policies and controls.",
		"Revolution1|Momentum grows every day and makes your revolution stronger.",
		"Revolution2|Protests lower your support. Tap a protest to break it up.",
		"Revolution3|Keep the opposition down and your support up.",
		"Revolution4|When you are ready, trigger the revolution.",
		"Revolution5|Support times momentum must beat the opposition.",
		"Revolution6|Good luck, leader. Concordia is waiting."
	};

	/// <summary>
	/// Each entry is "Script.field|text": the text goes into a child named label under that field's
	/// object, which Field makes if it does not exist yet.
	/// </summary>
	static readonly string[] labels = {
		"Load.startScreen|Concordia: a new party, a new day",
		"Load.achievementPanel|Achievements",
		"Settings.SettingsPanel|Settings",
		"Post.funPanel|Thanks for playing! Share your revolution?",
		"Post.ratePanel|Would you rate the game?",
		"Post.emailPanel|Would you send us your thoughts?"
	};

	static readonly string[] starterTechs = { "Time for Change", "Free Healthcare", "Tax Cuts", "Veterans Fund", "Police Overtime", "Wire Tapping", "Protection Rackets", "Gagging Orders", "Church Donations" };

	/// <summary>
	/// Each becomes a Canvas child with a TriggerTip whose Tap is wired to a Button on the same
	/// object.
	/// </summary>
	static readonly string[] rewardTips = { "Support", "SupportA", "SupportB", "Backing", "BackingBoost", "BackingBoostA", "BackingBoostB", "PowerConversion", "PowerIncrement", "PowerBoost", "Opposition", "GovernmentTip", "InfluenceTip", "RevolutionTip" };

	static readonly string[] choiceIcons = { "majority", "nationalist", "socialist", "capitalist", "army", "police", "security", "media", "church", "crime", "neutral" };

	/// <summary>
	/// Canvas scripts by type Name; each Build fills it anew, so it replaces the previous lookup.
	/// </summary>
	static Dictionary<string, Component> scripts;
	/// <summary>
	/// The screens by name, for layout lines whose parent has no dot, such as PolicyScreen and
	/// ControlScreen.
	/// </summary>
	static Dictionary<string, GameObject> named;

	/// <summary>The command that a wired toggle sends: "Difficulty.clickMedium" is the medium toggle.</summary>
	public static Dictionary<string, Toggle> Toggles;

	/// <summary>Builds the whole scene while inactive, then activates it, as a scene load does.</summary>
	public static void Build(){
		// Empties any earlier scene and sets the clock back to zero first, so a second Build
		// starts from nothing.
		Engine.Unload();
		GameObject canvas = new GameObject("Canvas");
		// While the Canvas is inactive, Engine.Added finds it not active in the hierarchy and
		// skips Awake, so no script wakes before its fields are filled.
		canvas.SetActive(false);
		canvas.AddComponent<Canvas>();
		scripts = controllers.ToDictionary(t => t.Name, t => canvas.AddComponent(t));
		named = new Dictionary<string, GameObject>();

		SnapPanel snap = Get<SnapPanel>();
		snap.panel = (RectTransform)Child(canvas, "panel").transform;
		// The three screens stand 1534 apart at local x 0, 1534 and 3068; shifting the panel by
		// -1534 puts MapScreen, the middle one, at 0 and the other two at -1534 and 1534.
		snap.panel.anchoredPosition = new Vector2(-1534, 0);
		// Each screen is also recorded in named, which Resolve needs before any layout line under
		// PolicyScreen or ControlScreen is used, as BuildTechs does next.
		snap.screens = new[] { "PolicyScreen", "MapScreen", "ControlScreen" }.Select((n, i) => named[n] = Child(snap.panel.gameObject, n, i * 1534)).ToArray();
		snap.centre = (RectTransform)Child(canvas, "centre").transform;
		snap.frame = (RectTransform)Child(canvas, "frame").transform;

		GameObject map = Child(named["MapScreen"], "chartPanel");
		// One map object serves all three scripts, and BuildRegions puts the regions under it.
		Get<Influence>().chartPanel = Get<DecisionControl>().chartPanel = Get<Protests>().regionPanel = map;

		Sprite[] techIcons = BuildTechs();
		BuildRegions(map);
		// Tips.icons gets one blank sprite per tech title, in the key order of TechConfigs.
		Get<Tips>().icons = techIcons;
		Get<DecisionControl>().choiceIcons = Sprites(choiceIcons);
		Get<CalcEnding>().endingImages = Sprites("won", "lost");
		Get<TechControl>().starterTechs = starterTechs;

		// Field makes Load.achievementPanel for the first achievement and returns the same object
		// for the rest, so all achievements share it; Fill gives each achievement's UI fields
		// children of its own object, which is how its trophy images exist before the loop below
		// names their sprites.
		Get<AchievementControl>().achievements = achievementNames.Select(n => {
			Achievements a = Child(Field("Load.achievementPanel"), n).AddComponent<Achievements>();
			// Three entries, the same size Fill gives each array.
			a.got = new bool[3];
			Fill(a);
			foreach(Image trophy in a.trophy) trophy.sprite = new Sprite { name = "trophy" };
			return a;
		}).ToArray();

		Get<Tutorial>().steps = steps.Select(s => {
			GameObject step = Child(Field("Tutorial.tutorialPanel"), s.Split('|')[0]);
			Child(step, "Text").AddComponent<Text>().text = s.Split('|')[1];
			// Steps start hidden and appear only when set active again.
			step.SetActive(false);
			return step;
		}).ToArray();

		foreach(string tip in rewardTips){
			TriggerTip t = Child(canvas, tip).AddComponent<TriggerTip>();
			t.gameObject.AddComponent<Button>().onClick.AddListener(t.Tap);
		}

		// The prefabs go before the Fill loop: their fields are then already set, and Fill, which
		// leaves set fields alone, makes no Canvas children for them.
		BuildPrefabs();
		// On the Canvas, every unset single UI field goes through Field and lands under its layout
		// parent; arrays get three children each.
		foreach(Component c in scripts.Values){
			Fill(c);
		}
		Get<Tips>().demandText.text = "Demands:";
		Get<Effects>().fadeImage.sprite = new Sprite { name = "fade" };
		foreach(string label in labels){
			Child(Field(label.Split('|')[0]), "label").AddComponent<Text>().text = label.Split('|')[1];
		}
		// Both objects already exist from Fill: by the layout, inputName lies under inputField,
		// which lies under NamePanel.
		Get<Name>().inputField.textComponent = Get<Name>().inputName;
		Get<Difficulty>().easyText.text = "Easy";
		Get<Difficulty>().mediumText.text = "Medium";
		Get<Difficulty>().hardText.text = "Hard";
		Get<TechControl>().policyButtonText.text = "Endorse";
		Get<TechControl>().controlButtonText.text = "Invest";
		foreach(string confirm in new[] { "confirm", "policyConfirm", "controlConfirm" }){
			Field("TechControl." + confirm).AddComponent<Image>();
		}
		Tips tips = Get<Tips>();
		// The bound 3 matches the three elements Fill made for each array; SetParent with false
		// keeps each image's local position as it moves under the matching tipIconsGroups entry.
		for(int i = 0; i < 3; i++){
			foreach(Image image in new[] { tips.tipIcons[i], tips.frameControl[i], tips.framePolicy[i] }){
				image.transform.SetParent(tips.tipIconsGroups[i].transform, false);
			}
		}
		// TechPanel is hidden only now, after Fill and the confirm images have made its children.
		Field("TechControl.TechPanel").SetActive(false);
		// The toggles exist only after Fill, so the wiring has to come here.
		WireToggles(Get<Difficulty>());

		canvas.AddComponent<Game>();
		// Election comes last, so it starts after Game has loaded the save and shows the loaded level.
		Election election = canvas.AddComponent<Election>();
		// Election is registered before Fill, because Fill sends Canvas fields through Field,
		// which finds the script in scripts by its type name.
		scripts["Election"] = election;
		Fill(election);
		election.IntroText.text = "The polls are open. The nation chooses its house.";
		Get<Load>().electionPanel = election.ElectionPanel;
		// One VoteCount per region, named "<region> votes", goes under ElectionPanel and keeps a
		// link to its region.
		foreach(Region region in map.GetComponentsInChildren<Region>()){
			VoteCount vote = Child(election.ElectionPanel, region.name + " votes").AddComponent<VoteCount>();
			vote.myRegion = region;
			Fill(vote);
		}
		// Activating the Canvas comes last; Start and Update only run from Engine.Step, which the
		// host calls after Build.
		canvas.SetActive(true);
	}

	/// <summary>
	/// A type not in scripts throws KeyNotFoundException; Election is found only after Build has
	/// added it.
	/// </summary>
	static T Get<T>() where T : Component {
		return (T)scripts[typeof(T).Name];
	}

	/// <summary>
	/// The child takes its parent's space (worldPositionStays false) and sits at local (x, 0), so
	/// callers lay out rows by x alone.
	/// </summary>
	static GameObject Child(GameObject parent, string name, float x = 0){
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector2(x, 0);
		return g;
	}

	static Sprite[] Sprites(params string[] names){
		return names.Select(n => new Sprite { name = n }).ToArray();
	}

	/// <summary>
	/// TechConfigs maps each tech title to an array whose first entry's type decides the scroll:
	/// "Policy" goes to PolicyScroll and any other value to InvestScroll. A missing file gives null
	/// from Resources.Load, so .text throws. The returned sprites follow the same key order.
	/// </summary>
	static Sprite[] BuildTechs(){
		JsonData techs = JsonMapper.ToObject(Resources.Load<TextAsset>("TechConfigs").text);
		foreach(string title in techs.Keys){
			bool policy = techs[title][0]["type"].ToString() == "Policy";
			GameObject g = Child(Field(policy ? "TechControl.PolicyScroll" : "TechControl.InvestScroll"), title);
			Tech tech = g.AddComponent<Tech>();
			tech.button = g.AddComponent<Button>();
			Fill(tech);
		}
		return Sprites(techs.Keys.ToArray());
	}

	static void BuildRegions(GameObject map){
		JsonData regions = JsonMapper.ToObject(Resources.Load<TextAsset>("Regions").text);
		int i = 0;
		foreach(string name in regions.Keys){
			// Regions sit 150 apart from local x -375: the first at -375 and the sixth at 375; the
			// ninth, at 825, is the last within 960, which is half of Screen.width.
			GameObject g = Child(map, name, -375 + 150 * i++);
			g.AddComponent<Image>();
			Region region = g.AddComponent<Region>();
			region.demands = new string[3];
			region.excludeDemands = new int[2];
			region.activism = 1;
			g.AddComponent<RegionBackground>();
			// Tapping a region calls its Tip.
			g.AddComponent<Button>().onClick.AddListener(region.Tip);
			Child(g, "Name").AddComponent<Text>();
			Fill(region);
		}
		// One icon per region in JSON order, then "Concordia" as the last.
		Get<Tips>().regionIcons = Sprites(regions.Keys.Append("Concordia").ToArray());
	}

	/// <summary>Inactive templates outside the Canvas, which the scripts copy.</summary>
	static void BuildPrefabs(){
		// Prefabs sit outside the Canvas and inactive, so Show's Canvas search and the frame loop
		// pass them by; Engine.Clone copies their tag, size and listeners, and points each
		// listener at the copy's own component.
		GameObject pin = Prefab("InfluencePin", "Pin");
		Pin p = pin.AddComponent<Pin>();
		p.button = pin.AddComponent<Image>();
		p.value = Child(pin, "value").AddComponent<Text>();
		Child(pin, "pulse").AddComponent<ParticleSystem>();
		pin.AddComponent<Button>().onClick.AddListener(p.Click);
		Get<Influence>().prefabButton = pin;

		GameObject protest = Prefab("ProtestPin", "ProtestPin");
		ProtestPin pp = protest.AddComponent<ProtestPin>();
		pp.button = protest.AddComponent<Image>();
		protest.AddComponent<ParticleSystem>();
		protest.AddComponent<Button>().onClick.AddListener(pp.Click);
		Get<Protests>().protestPin = protest;

		GameObject decision = Prefab("DecisionPin", "Event");
		// AddComponent<Decision> runs inside the argument, so the Click wired here is that of the
		// prefab's own Decision.
		decision.AddComponent<Button>().onClick.AddListener(decision.AddComponent<Decision>().Click);
		Get<DecisionControl>().decisionPin = decision;
	}

	static GameObject Prefab(string name, string tag){
		// The tag is one of Pin, ProtestPin and Event, the tags Show lists pins by.
		GameObject g = new GameObject(name) { tag = tag };
		g.SetActive(false);
		g.AddComponent<Animator>();
		((RectTransform)g.transform).sizeDelta = new Vector2(100, 130);
		return g;
	}

	/// <summary>Difficulty's toggles act as one group: turning one on turns the others off and sends its click.</summary>
	static void WireToggles(Difficulty d){
		Toggle[] toggles = { d.easyToggle, d.mediumToggle, d.hardToggle };
		Action[] clicks = { d.clickEasy, d.clickMedium, d.clickHard };
		Toggles = new Dictionary<string, Toggle>();
		for(int i = 0; i < 3; i++){
			// Copying into locals gives each listener its own toggle and click; capturing i would
			// share one variable that ends at 3.
			Toggle toggle = toggles[i];
			Action click = clicks[i];
			// The key is the click's method name, e.g. "Difficulty.clickMedium", which
			// Program.Send looks up before any script method.
			Toggles["Difficulty." + click.Method.Name] = toggle;
			toggle.onValueChanged.AddListener(on => {
				// A toggle being switched off returns at once, so turning the others off below
				// sends no clicks; only the toggle turned on calls its click.
				if(!on) return;
				foreach(Toggle other in toggles.Where(o => o != toggle)) other.isOn = false;
				click();
			});
		}
	}

	/// <summary>Gives every UI field left unassigned its own child object, named after the field.</summary>
	static void Fill(Component c){
		foreach(FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)){
			Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			// Fields already set, such as SnapPanel.panel from Build, stay as they are, and fields
			// of other types are skipped.
			if(f.GetValue(c) != null || !uiTypes.Contains(element)) continue;
			// The Canvas's scripts place their objects by the layout; any other component keeps
			// them under its own object.
			bool onCanvas = c.gameObject.name == "Canvas";
			if(f.FieldType.IsArray){
				// An array always gets three elements, children named after the field plus 0, 1
				// and 2.
				Array array = Array.CreateInstance(element, 3);
				for(int i = 0; i < 3; i++){
					array.SetValue(Make(Child(onCanvas ? Parent(c, f) : c.gameObject, f.Name + i), element), i);
				}
				f.SetValue(c, array);
			} else if(onCanvas){
				// Field stores the object in the field itself, so nothing is set here.
				Field(c.GetType().Name + "." + f.Name);
			} else {
				f.SetValue(c, Make(Child(c.gameObject, f.Name), element));
			}
		}
	}

	static GameObject Parent(Component c, FieldInfo f){
		string key = c.GetType().Name + "." + f.Name;
		// The first line that matches wins, wildcard or not. A token with a dot sets the type for
		// the dotless tokens after it, starting from the parent's type: in "Election.SummaryPanel:
		// Election.NewGov titleText Description", Election.titleText goes under
		// Election.SummaryPanel. "Script.*" matches every field of that script except the parent
		// field itself.
		foreach(string line in layout){
			string[] parts = line.Split(':');
			string type = parts[0].Contains('.') ? parts[0].Split('.')[0] : null;
			foreach(string token in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)){
				if(token.Contains('.')) type = token.Split('.')[0];
				string child = token.Contains('.') ? token : type + "." + token;
				if(child == key || (child == c.GetType().Name + ".*" && key != parts[0])) return Resolve(parts[0]);
			}
		}
		// A field that is in no line goes under the script's own object, which is the Canvas for
		// its scripts.
		return c.gameObject;
	}

	static GameObject Resolve(string key){
		// Dotted parents are made on demand through Field, which may recurse: Name.inputName needs
		// Name.inputField, which needs Name.NamePanel, which falls back to the Canvas.
		return key.Contains('.') ? Field(key) : named[key];
	}

	/// <summary>The object behind a Canvas script's field, made under its parent in the layout when unassigned.</summary>
	static GameObject Field(string key){
		// The key is "Script.field"; an unknown script throws, and an unknown field leaves f null
		// and throws on GetValue.
		Component c = scripts[key.Split('.')[0]];
		FieldInfo f = c.GetType().GetField(key.Split('.')[1]);
		object value = f.GetValue(c);
		// An object already in the field is returned as is, so every later call for the same key,
		// and every layout line naming it as a parent, gets the same object.
		if(value is GameObject g) return g;
		if(value is Component existing) return existing.gameObject;
		// Otherwise the object is made under its layout parent and stored in the field as the
		// field's type.
		GameObject child = Child(Parent(c, f), f.Name);
		f.SetValue(c, Make(child, f.FieldType));
		return child;
	}

	/// <summary>
	/// Every object already has a transform, so RectTransform fields get it; GameObject fields get
	/// the object itself; other types get a new component.
	/// </summary>
	static object Make(GameObject g, Type type){
		if(type == typeof(GameObject)) return g;
		if(type == typeof(RectTransform)) return g.transform;
		return g.AddComponent(type);
	}
}
