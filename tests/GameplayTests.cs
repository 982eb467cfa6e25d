/*
 * Plays the game end to end through the Play harness. Each test starts a game with Play.Start or
 * Play.NewGame, then passes command strings to Play.Do: waits in seconds of game time, taps by
 * object name, typing, show and Class.Method calls. It then checks the game's static fields, the
 * text that show returns, the saved PlayerPrefs.json and Social.txt. Tests write static fields
 * such as Game.Day, Influence.Amount or Revolution.SupportTotal to set up a case directly instead
 * of playing up to it. Play.Start(keep: true) starts again where a test checks that saved state
 * survives a fresh start.
 */
using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each part of the game a player reaches, played with the commands of README's command table.</summary>
public class GameplayTests {

	/// <summary>
	/// Reads the file again on every access, so each assertion sees the latest write; values are
	/// stored as quoted strings, hence the "key":"value" patterns searched for.
	/// </summary>
	static string Saved { get { return File.ReadAllText(Path.Combine(Application.dataPath, "PlayerPrefs.json")); } }

	[Fact]
	public void FirstStartResetsSavesAndShowsTheStartScreen(){
		Play.Start();
		// A first start writes a fresh save with no games played, and both harder difficulties
		// stay locked.
		Assert.Contains("\"gamesPlayed\":\"0\"", Saved);
		Assert.True(Load.instance.startScreen.activeInHierarchy);
		Assert.True(Tutorial.instance.runTutorial);
		Assert.True(Game.mediumLocked && Game.hardLocked);
		// show lists visible texts as "path/name: text" lines, here the Easy label under the start
		// screen.
		Assert.Contains("startScreen/easyText: Easy", Play.Do("show"));
	}

	[Fact]
	public void SecondStartLoadsTheSavedGameAndResumesIt(){
		Play.NewGame();
		Influence.Increase(20);
		// Twenty influence pays for Tax Cuts; the waits let days pass and the policy screen scroll
		// in before the taps.
		Play.Do("wait 10", "SnapPanel.ScrollToPolicy", "wait 1", "tap Tax Cuts", "tap policyActionButton");
		int day = Game.Day;
		DateTime date = Tick.date;
		float influence = Influence.Amount;
		string[] demands = Play.Find<Region>("Palm Coast").demands;
		// The live values are zeroed so the checks below can only pass if the restart reads them
		// back from the save.
		Game.Day = 0;
		Influence.Amount = 0;
		Ideology.capitalismCount = 0;
		Play.Start(keep: true);
		Assert.Equal(day, Game.Day);
		Assert.Equal(date, Tick.date);
		Assert.Equal(influence, Influence.Amount);
		Assert.Equal(1, Ideology.capitalismCount);
		Assert.True(Play.Find<Tech>("Tax Cuts").got);
		Assert.True(Play.Find<Tech>("Free Trade").known);
		Assert.Equal(demands, Play.Find<Region>("Palm Coast").demands);
		Assert.False(Load.instance.startScreen.activeInHierarchy);
		Assert.Contains("panel/govLevelIcon: 1/4", Play.Do("show"));
		// Scrolling back to the map and waiting shows that the clock runs again after the resume.
		Play.Do("SnapPanel.ScrollToMap", "wait 4");
		Assert.True(Game.Day > day);
	}

	[Fact]
	public void NewGameOffersANameKeepsTheTypedOneAndStartsWithOrWithoutTheTutorial(){
		Play.Start();
		Play.Do("Name.Open");
		string[] offered = Name.partyName.Split(' ');
		// The offered name has two or three words, the last being one of the listed party nouns.
		Assert.InRange(offered.Length, 2, 3);
		Assert.Contains(offered[offered.Length - 1], new[] { "Front", "Movement", "League", "Alliance", "Union", "Party" });
		Assert.Equal(Name.partyName, Play.Find<Text>("inputName").text);
		// Name.Edit keeps the typed name; Name.Close also keeps it and starts the game, with the
		// tutorial open and the clock paused after a first start.
		Play.Do("type inputName Liberty League", "Name.Edit");
		Assert.Equal("Liberty League", Name.partyName);
		Play.Do("type inputName Freedom Front", "Name.Close");
		Assert.Equal("Freedom Front", Name.partyName);
		Assert.True(Game.gameInProgress);
		Assert.True(Tutorial.instance.tutorialPanel.activeInHierarchy);
		Assert.True(Tick.pause);

		Play.NewGame();
		// The second new game runs without the tutorial, so two waited seconds give day 2.
		Play.Do("wait 2");
		Assert.False(Tutorial.instance.tutorialPanel.activeInHierarchy);
		Assert.Equal(2, Game.Day);
	}

	[Fact]
	public void DifficultyStaysLockedUntilAWinAndSetsTheStart(){
		Play.Start();
		// A locked button answers "<command> is locked" instead of running, and the setting stays
		// at 0, which is easy.
		Assert.Equal("Difficulty.clickMedium is locked", Play.Do("Difficulty.clickMedium"));
		Assert.Equal(0, Difficulty.setting);
		Play.Do("Load.tutorialToggle", "Name.Open", "Name.Close", "wait 1");
		// Full support against zero opposition makes the revolt a win; Settings.Reset then returns
		// to the start screen, where medium is now open.
		Revolution.SupportTotal = 1;
		Revolution.OppositionTotal = 0;
		Play.Do("Revolution.Revolt", "Settings.Reset", "Difficulty.clickMedium");
		Assert.Equal(1, Difficulty.setting);
		Assert.True(Difficulty.instance.mediumText.enabled && !Difficulty.instance.easyText.enabled);
		// One win unlocks medium but not hard.
		Assert.Equal("Difficulty.clickHard is locked", Play.Do("Difficulty.clickHard"));
		Play.Do("Name.Open");
		// Name.Open here begins the medium game, which sets influence growth to 0.33 and each
		// region's opposition between 0.05 and 0.11.
		Assert.Equal(0.33f, Influence.Growth);
		Assert.All(Game.regions, r => Assert.InRange(r.localOpposition, 0.05f, 0.11f));
	}

	[Fact]
	public void DailyTickMovesTheDateAndEveryRegion(){
		Play.NewGame();
		DateTime start = Tick.date;
		float[] opposition = Game.regions.Select(r => r.localOpposition).ToArray();
		StringWriter log = new StringWriter();
		// Console output is captured over the 31 waited seconds to catch the daily "Day: " line,
		// and stdout is restored before any assertion.
		Console.SetOut(log);
		Play.Do("wait 31");
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		// The date moves exactly one day per game day, and the range allows 30 or 31 days after 31
		// seconds.
		Assert.Equal(start.AddDays(Game.Day), Tick.date);
		Assert.InRange(Game.Day, 30, 31);
		// Zip pairs each region with its opposition from before the wait, so every region must
		// have risen.
		Assert.All(Game.regions.Zip(opposition), p => Assert.True(p.First.localOpposition > p.Second));
		// National support equals the plain mean of the regions' support, compared to five
		// decimals.
		Assert.Equal(Game.regions.Average(r => r.localSupport), Support.SupportAmount, 5);
		Assert.Contains("Day: ", log.ToString());
		Assert.Contains(Tick.date.Day.ToString(), Play.Do("show"));
	}

	[Fact]
	public void TappedPinsAddInfluenceAndUntappedOnesGo(){
		Play.NewGame();
		// Steps in frames of 1/32 second, up to 200 frames (6.25 seconds), until the first
		// influence pin appears.
		for(int frame = 0; frame < 200 && !GameObject.FindGameObjectWithTag("Pin"); frame++) Play.Do("wait 0.03125");
		GameObject pin = GameObject.FindGameObjectWithTag("Pin");
		float amount = pin.GetComponent<Pin>().Amount;
		Assert.True(amount >= 1);
		// Tapping shows "+ amount" and adds that amount to influence, which must start from 0 for
		// the next check to hold.
		Assert.Contains("+ " + amount, Play.Do("tap " + pin.name, "show"));
		Assert.Equal(amount, Influence.Amount);
		// A pin that was already tapped refuses a second tap.
		Assert.Equal(pin.name + " can't be tapped now", Play.Do("tap " + pin.name));
		// Another pin is up after six seconds; left untapped for nine more, it is destroyed and so
		// tests false.
		Play.Do("wait 6");
		GameObject untapped = GameObject.FindGameObjectWithTag("Pin");
		Play.Do("wait 9");
		Assert.False(untapped);
	}

	[Fact]
	public void BuyingTechsCostsInfluenceAppliesEffectsAndRaisesPrices(){
		Play.NewGame();
		Play.Do("SnapPanel.ScrollToPolicy", "wait 1", "tap Time for Change");
		// With no influence, the details show the shortfall and the buy button refuses the tap.
		Assert.Equal("You need more influence.", TechControl.instance.conditionsText.text);
		Assert.Equal("policyActionButton can't be tapped now", Play.Do("tap policyActionButton"));
		Influence.Increase(30);
		Region capital = Play.Find<Region>("Beltway Capital District");
		Play.Do("tap Time for Change", "tap policyActionButton");
		Tech bought = Play.Find<Tech>("Time for Change");
		// 30 influence less the price leaves 25, so Time for Change costs 5.
		Assert.Equal(25, Influence.Amount);
		Assert.True(bought.got && bought.GotImage.enabled && !bought.Active.enabled);
		// Expected growth is written as a base of 0.36 plus the 0.03 the policy adds.
		Assert.Equal(0.36f + 0.03f, Influence.Growth, 5);
		Assert.Equal(0.08f, Support.SupportGrowth, 5);
		Assert.True(Play.Find<Tech>("Flag in Every School").known);
		// The capital's demand count is 1 exactly when Time for Change was among its demands, so
		// buying a demanded policy meets it.
		Assert.Equal(capital.demands.Contains("Time for Change"), capital.demandCount == 1);
		Play.Do("tap Free Healthcare");
		Assert.Equal("6", TechControl.instance.detailsInfluence.text);
		// Veterans Fund raises army control to 1; Officer Dinners then asks for a government level
		// that only an election win gives.
		Play.Do("SnapPanel.ScrollToControl", "wait 1", "tap Veterans Fund", "tap controlActionButton", "tap Officer Dinners");
		Assert.Equal(1, TechControl.armyControl);
		Assert.Equal("You need a higher government level. Win an election.", TechControl.instance.conditionsText.text);
		Play.Do("tap Police Overtime");
		Assert.Equal("11", TechControl.instance.detailsInfluence.text);
	}

	[Fact]
	public void ControlLabelsCloseThemselvesAndIdeologyNamesFollowTheCounts(){
		Play.NewGame();
		// An opened label sets its animator flag IN and clears it by itself within three seconds;
		// tapping the same label twice closes it at once.
		Play.Do("TechControl.ArmyLabel");
		Assert.True(TechControl.instance.ArmyAnim.GetBool("IN"));
		Play.Do("wait 3");
		Assert.False(TechControl.instance.ArmyAnim.GetBool("IN"));
		Play.Do("TechControl.ChurchLabel", "TechControl.ChurchLabel");
		Assert.False(TechControl.instance.ChurchAnim.GetBool("IN"));
		// The ideology names follow the counts: capitalism 9 gives OLIGARCHY and socialism 5 gives
		// SOCIALIST.
		Ideology.capitalismCount = 9;
		Ideology.socialismCount = 5;
		Play.Do("Ideology.nameChange");
		Assert.Equal("OLIGARCHY", Ideology.instance.capitalismName.text);
		Assert.Equal("SOCIALIST", Ideology.instance.socialismName.text);
		Assert.Equal("PATRIOTIC", Ideology.instance.nationalismName.text);
	}

	[Fact]
	public void TappingARegionShowsItThenTheNation(){
		Play.NewGame();
		Play.Do("wait 5");
		Region region = Play.Find<Region>("The Stacks");
		// A first tap shows the region's name, flavour text, third demand in tipIcons2 and support
		// with one decimal, so 0.123 shows as 12.3%.
		string shown = Play.Do("tap The Stacks", "show");
		Assert.Contains("regionDescription: The Stacks", shown);
		Assert.Contains(region.flavour, shown);
		Assert.Contains("tipIcons2: " + region.demands[2], shown);
		Assert.Contains("supportText: " + (region.localSupport * 100).ToString("0.0") + "%", shown);
		// A second tap on the same region switches back to the nation, Concordia, and the demand
		// icons disappear.
		Assert.Contains("regionDescription: Concordia", Play.Do("tap The Stacks", "show"));
		Assert.DoesNotContain("tipIcons", Play.Do("show"));
		Play.Do("Tips.ToggleInfo");
		// Tips.ToggleInfo moves the info animator to state 1.
		Assert.Equal(1, Tips.instance.Anim.GetInteger("State"));
		Color colour = region.GetComponent<Image>().color;
		Assert.True(colour.r > colour.g);
	}

	[Fact]
	public void TooltipsShowTheHintAndRestoreThePause(){
		Play.NewGame();
		// A reward tooltip pauses the clock while it shows, and RegionDemandOff hides it and
		// resumes.
		Assert.Contains("panelText: This will increase your SUPPORT", Play.Do("Tooltip.RewardTip Support", "show"));
		Assert.True(Tick.pause);
		Play.Do("Tooltip.RegionDemandOff");
		Assert.False(Tick.pause || Tooltip.instance.panel.activeInHierarchy);
		// A reward that is a control measure points to the CONTROL menu and shows the arrow.
		Assert.Contains("Get it from the CONTROL menu", Play.Do("Tooltip.RewardTip Gagging Orders", "show"));
		Assert.True(Tooltip.instance.controlArrow.activeInHierarchy);
		Play.Do("Tooltip.RegionDemandOff", "tap InfluenceTip");
		Assert.Equal("Use INFLUENCE to endorse POLICIES and CONTROL measures", Tooltip.instance.panelText.text);
		Play.Do("Tooltip.RegionDemandOff", "Tooltip.RewardTip No Such Thing");
		// An unknown reward still opens, with its name in bold and no menu name after "from the ".
		Assert.Equal("<b>No Such Thing:</b>\nGet it from the ", Tooltip.instance.panelText.text);
		Play.Do("Tooltip.RegionDemandOff", "tap Cosmopolis", "Tooltip.Region1");
		// Region1 shows the second demand of the region tapped last.
		Assert.StartsWith("<b>" + Tips.instance.currentRegion.demands[1] + ":</b>", Tooltip.instance.panelText.text);
		Play.Do("Tooltip.RegionDemandOff");
		Assert.False(Tick.pause);
	}

	[Fact]
	public void ADecisionPinOpensTwoOptionsAppliesTheChoiceAndIsNotOfferedAgain(){
		Play.NewGame();
		// Moving the event slider to 3 and waiting lets a decision pin be dropped.
		Play.Do("DecisionControl.MoveEventSlider 3", "wait 4");
		GameObject pin = GameObject.FindGameObjectWithTag("Event");
		int i = pin.GetComponent<Decision>().i;
		// The pin's i indexes the Decisions list in DecisionConfigs, which gives the expected
		// title, options and growth.
		JsonData entry = Play.Data("DecisionConfigs")["Decisions"][i];
		Play.Do("tap " + pin.name, "wait 5");
		Assert.Contains("titleText: " + entry["title"], Play.Do("show"));
		// Opening, going back and opening again shows that a decision can be reopened before a
		// choice is made.
		Play.Do("DecisionControl.DecisionTime", "DecisionControl.GoBack", "DecisionControl.DecisionTime");
		DecisionControl control = DecisionControl.instance;
		// Option A is one of the first two options and B one of the last two, so a is found by
		// matching A's text.
		int a = Enumerable.Range(0, 4).First(o => entry["options"][o].ToString() == control.optionA.text);
		Assert.Contains(a, new[] { 0, 1 });
		Assert.Contains(control.optionB.text, new[] { entry["options"][2].ToString(), entry["options"][3].ToString() });
		float growth = Support.SupportGrowth;
		Play.Do("DecisionControl.chooseOptionA");
		// supportGrowth entries are in percent: an entry of 5 adds 0.05 to support growth.
		Assert.Equal(growth + float.Parse(entry["supportGrowth"][a].ToString()) / 100, Support.SupportGrowth, 5);
		Assert.False(control.DecisionPanel.activeInHierarchy || Tick.pause);
		// decisionsTriggered is saved with one character per decision, so a first decision shows i
		// zeros and then a 1 at index i.
		Assert.Contains("\"decisionsTriggered\":\"" + new string('0', i) + "1", Saved);
		// With every decision marked as triggered, no new decision pin is dropped.
		for(int d = 0; d < control.decisionTriggered.Length; d++) control.decisionTriggered[d] = true;
		Play.Do("DecisionControl.MoveEventSlider 1", "wait 2");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Event"));
	}

	[Fact]
	public void ACrisisOpensByItselfWithItsOwnOptions(){
		Play.NewGame();
		// Thirty-five influence pays for the two policies and two controls bought below.
		Influence.Increase(35);
		// Both crises match on the same tick: two nationalist policies and two controls, none of police or media.
		Play.Do("SnapPanel.ScrollToPolicy", "wait 1", "tap Time for Change", "tap policyActionButton", "tap Flag in Every School", "tap policyActionButton");
		Play.Do("SnapPanel.ScrollToControl", "wait 1", "tap Veterans Fund", "tap controlActionButton", "tap Wire Tapping", "tap controlActionButton", "SnapPanel.ScrollToMap", "wait 3");
		DecisionControl control = DecisionControl.instance;
		Assert.True(control.DecisionPanel.activeInHierarchy && Tick.pause);
		// The crisis opens by itself and pauses the clock, with Press Exposé shown first.
		Assert.Equal("Press Exposé", control.titleText.text);
		Play.Do("DecisionControl.DecisionTime");
		Assert.Equal("Buy the paper", control.optionA.text);
		Assert.Contains(control.optionB.text, new[] { "Sue the editor", "Call a press conference" });
		Play.Do("DecisionControl.chooseOptionA");
		// Buy the paper grants Friendly Editors, raising media control to 1, and two seconds later
		// the second crisis opens.
		Assert.True(Play.Find<Tech>("Friendly Editors").got);
		Assert.Equal(1, TechControl.mediaControl);
		Play.Do("wait 2");
		Assert.Equal("Riots in The Stacks", control.titleText.text);
	}

	[Fact]
	public void TimeForChangeOpensOnEasyWhenMomentumIsFull(){
		Play.NewGame();
		Influence.Increase(10);
		// Momentum just below 1 fills within two seconds and opens the Time for Change event,
		// pausing the clock.
		Revolution.instance.Effect = 0.999f;
		Play.Do("wait 2");
		Assert.True(Events.instance.EventPanel.activeInHierarchy && Tick.pause);
		Play.Do("wait 5");
		// The shown text is the description of the first Time for Change entry in EventConfigs.
		Assert.Contains("descriptionText: " + Play.Data("EventConfigs")["Time for Change"][0]["description"], Play.Do("show"));
		float growth = Influence.Growth;
		Play.Do("Events.accept");
		// Accepting spends 5 of the 10 influence and adds 0.1 to influence growth.
		Assert.Equal(5, Influence.Amount);
		Assert.Equal(growth + 0.1f, Influence.Growth, 5);
		Assert.False(Events.instance.EventPanel.activeInHierarchy || Tick.pause);
	}

	[Fact]
	public void AnElectionAfter180DaysSetsTheResultAndLevel(){
		Play.NewGame();
		Play.Do("wait 175");
		// Support of 0.8 against 0.1 opposition everywhere gives a majority when the election
		// comes.
		foreach(Region r in Game.regions){
			r.localSupport = 0.8f;
			r.localOpposition = 0.1f;
		}
		// A region under full control has no support and no effective opposition left.
		Game.regions[0].localPower = 1;
		string intro = Election.instance.IntroText.text;
		// Steps 1/32 second at a time, up to 400 steps (12.5 seconds), until the intro animation
		// runs while its text is still typing.
		for(int i = 0; i < 400 && !(Election.instance.panelAnim.GetBool("intro") && WriteText.printing); i++) Play.Do("wait 0.03125");
		Assert.Equal(180, Game.Day);
		// The election falls on day 180, and the intro is shorter than its full text while it
		// types.
		Assert.True(Tick.pause && Election.instance.IntroText.text.Length < intro.Length);
		// The first press while the intro types shows it whole, the second starts the count.
		Play.Do("Election.electionCount", "Election.electionCount", "wait 3");
		Assert.Equal(intro, Election.instance.IntroText.text);
		Assert.Contains(Game.regions[0].name + " votes/OppositionText: 0%", Play.Do("show"));
		Play.Do("Election.closeElection", "wait 5");
		string result = Election.instance.titleText.text;
		Assert.Equal("Majority Government", result);
		Assert.Contains("Description: " + Play.Data("EventConfigs")[result][0]["description"], Play.Do("show"));
		Play.Do("Election.accept");
		// Accepting takes the government level from the result's level field in EventConfigs.
		Assert.Equal(int.Parse(Play.Data("EventConfigs")[result][0]["level"].ToString()), Game.govLevel);
		Assert.False(Tick.pause || Election.instance.SummaryPanel.activeInHierarchy);
		Assert.Equal(0, Election.count);
	}

	[Fact]
	public void ProtestPinsDropGrowAndLowerSupportWhenTapped(){
		Play.NewGame();
		Play.Do("wait 1");
		// Day 300, full momentum and event 1 marked as triggered set up protests; the loop waits
		// up to 60 days for a protest pin.
		Game.Day = 300;
		Revolution.instance.Effect = 1;
		Events.instance.eventTriggered[1] = true;
		for(int d = 0; d < 60 && !GameObject.FindGameObjectWithTag("ProtestPin"); d++) Play.Do("wait 1");
		ProtestPin pin = GameObject.FindGameObjectWithTag("ProtestPin").GetComponent<ProtestPin>();
		float amount = pin.Amount;
		Play.Do("wait 1");
		// An untapped protest pin grows from one day to the next.
		Assert.True(pin.Amount > amount);
		float[] support = Game.regions.Select(r => r.localSupport).ToArray();
		Play.Do("tap " + pin.name);
		// Tapping it lowers support in every region, and two seconds later the pin is destroyed
		// and tests false.
		Assert.All(Game.regions.Zip(support), p => Assert.True(p.First.localSupport < p.Second));
		Play.Do("wait 2");
		Assert.False(pin);
	}

	/// <summary>A new game named Freedom Front whose regions back the party, and the revolution it then wins.</summary>
	static void Win(){
		Play.Start();
		// With the tutorial off, Name.Close starts play at once; 0.6 support against 0.1
		// opposition, momentum 0.9 and nationalism 5 set up a nationalist win.
		Play.Do("Load.tutorialToggle", "Name.Open", "type inputName Freedom Front", "Name.Close");
		foreach(Region r in Game.regions){
			r.localSupport = 0.6f;
			r.localOpposition = 0.1f;
		}
		Revolution.instance.Effect = 0.9f;
		Ideology.nationalismCount = 5;
		// The waits let the revolution and then the ending charts play out.
		Play.Do("wait 1", "Revolution.Confirm", "Revolution.Revolt", "wait 10", "Ending.DrawCharts", "wait 8");
	}

	[Fact]
	public void TheRevolutionEndsWithTheStoryAndTheTally(){
		Play.NewGame();
		Play.Do("Revolution.Confirm");
		// Confirm opens the panel with a decline button and pauses; Cancel closes it and resumes.
		Assert.True(Revolution.instance.confirmPanel.activeInHierarchy && Revolution.instance.declineButton.activeInHierarchy && Tick.pause);
		Play.Do("Revolution.Cancel");
		Assert.False(Revolution.instance.confirmPanel.activeInHierarchy || Tick.pause);
		Win();
		// The story starts with the first Nationalism line of the Ending data, since Win raised
		// nationalism.
		Assert.StartsWith(Play.Data("Ending")["Nationalism"][0].ToString(), Ending.instance.outcome.text);
		Assert.Equal("You Won!!!", CalcEnding.instance.Outcome.text);
		// Splitting on a word found once gives two parts, so Momentum appears once in the support
		// sum and Control once in the opposition sum.
		Assert.Equal(2, CalcEnding.instance.SupportCalcText.text.Split("Momentum").Length);
		Assert.Equal(2, CalcEnding.instance.OppositionCalcText.text.Split("Control").Length);
		// The win counts in gamesWon[0] and unlocks medium; sharing ends the game and saves
		// gameInProgress as 0.
		Assert.Equal(1, Game.gamesWon[0]);
		Assert.False(Game.mediumLocked);
		Play.Do("Ending.share");
		Assert.False(Game.gameInProgress);
		Assert.True(Post.instance.funPanel.activeInHierarchy);
		Assert.Contains("\"gameInProgress\":\"0\"", Saved);
	}

	[Fact]
	public void SharingCarriesThePartyAndThePanelsOpenAndClose(){
		Win();
		StringWriter said = new StringWriter();
		Console.SetOut(said);
		// The share, email and rate commands are run with console output captured to count the
		// URLs they open.
		Play.Do("Post.ShareToTwitter", "Post.ShareToFacebook", "Post.Email");
		Assert.True(Post.instance.emailPanel.activeInHierarchy && !Post.instance.funPanel.activeInHierarchy);
		Play.Do("Post.EmailYes", "Post.Rate");
		Assert.True(Post.instance.ratePanel.activeInHierarchy && !Post.instance.emailPanel.activeInHierarchy);
		Play.Do("Post.RateYes");
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.False(Post.instance.ratePanel.activeInHierarchy);
		Assert.Contains("OpenURL https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(Post.Body), said.ToString());
		Assert.Contains("&name=" + WWW.EscapeURL("Revolution in Concordia! Freedom Front crushed dissent in "), said.ToString());
		Assert.Contains("OpenURL mailto:", said.ToString());
		// Splitting on OpenURL gives one more part than there are matches, so exactly three URLs
		// were opened.
		Assert.Equal(3, said.ToString().Split("OpenURL").Length - 1);
	}

	[Fact]
	public void AchievementsAreReportedShownAndLoadedBack(){
		Win();
		Achievements keys = AchievementControl.instance.achievements.Single(a => a.name == "Keys to the Country");
		Assert.True(keys.got[0]);
		// The reported id is the name without spaces followed by 0, and the win records it at 100
		// percent.
		Assert.Contains("KeystotheCountry0 100", File.ReadAllLines(Path.Combine(Application.dataPath, "Social.txt")));
		Play.Do("Load.achieveOpen");
		// Only the first trophy of that achievement lights, and an unearned achievement shows
		// none.
		Assert.True(Load.instance.achievementPanel.activeInHierarchy && keys.trophy[0].enabled && !keys.trophy[1].enabled);
		Assert.False(AchievementControl.instance.achievements.Single(a => a.name == "Dictator for Life").trophy[0].enabled);
		Play.Do("Load.achieveClose");
		Assert.False(Load.instance.achievementPanel.activeInHierarchy);
		StringWriter said = new StringWriter();
		Console.SetOut(said);
		Play.Do("AchievementControl.ShowLeaderboard");
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Contains("KeystotheCountry0", said.ToString());
		// The service also lists achievements that are not completed yet.
		File.AppendAllLines(Path.Combine(Application.dataPath, "Social.txt"), new[] { "DictatorforLife0 0" });
		// After the restart, only completed achievements count as got, so the line at 0 percent
		// stays unearned.
		Play.Start(keep: true);
		Assert.True(AchievementControl.instance.achievements.Single(a => a.name == "Keys to the Country").got[0]);
		Assert.False(AchievementControl.instance.achievements.Single(a => a.name == "Dictator for Life").got[0]);
	}

	[Fact]
	public void SettingsPauseResumeAndRestart(){
		Play.NewGame();
		Play.Do("wait 3", "Settings.Open");
		// Opening settings pauses the clock and Resume restarts it.
		Assert.True(Settings.instance.SettingsPanel.activeInHierarchy && Tick.pause);
		Play.Do("Settings.Resume");
		Assert.False(Settings.instance.SettingsPanel.activeInHierarchy || Tick.pause);
		Play.Do("Settings.Open", "Settings.Reset");
		// Reset returns to the paused start screen with day 0, and saves gameInProgress as 0.
		Assert.True(Load.instance.startScreen.activeInHierarchy && Tick.pause);
		Assert.False(Game.gameInProgress || Settings.instance.SettingsPanel.activeInHierarchy);
		Assert.Equal(0, Game.Day);
		Assert.Contains("\"gameInProgress\":\"0\"", Saved);
	}

	[Fact]
	public void TheTestEndingScreenForcesValuesAndOpensTheConfirm(){
		Play.NewGame();
		// The test-ending screen opens from settings, and BacktoSettings closes it again.
		Play.Do("Settings.Open", "Ending.TestEnding");
		Assert.True(Ending.instance.testEndingPanel.activeInHierarchy);
		Play.Do("Ending.BacktoSettings");
		Assert.False(Ending.instance.testEndingPanel.activeInHierarchy);
		// The sliders set support 0.3, control 0, army 2 and ideology 2, which is capitalism.
		Play.Do("Ending.TestEnding", "Ending.MoveSupportSlider 0.3", "Ending.MoveControlSlider 0", "Ending.MoveArmySlider 2", "Ending.MoveIdeologySlider 2");
		string shown = Play.Do("show");
		// The percent text is built with the same format call, so it follows the current culture.
		Assert.Contains("SupportSliderText: " + 0.3f.ToString("P"), shown);
		Assert.Contains("IdeologySliderText: CAP", shown);
		// Ideology slider value 2 sets the capitalism count to 12.
		Assert.Equal(12, Ideology.capitalismCount);
		Play.Do("Ending.Test");
		Assert.True(Revolution.instance.confirmPanel.activeInHierarchy);
		Assert.False(Ending.instance.testEndingPanel.activeInHierarchy || Settings.instance.SettingsPanel.activeInHierarchy);
		// Ending.Test sets revolution support to three quarters of current support and opposition
		// to 0.7, and counts two controls.
		Assert.Equal(Support.SupportAmount * 0.75f, Revolution.SupportTotal);
		Assert.Equal(0.7f, Revolution.OppositionTotal, 0.001f);
		Assert.Equal(2, TechControl.ControlCount);
	}

	[Fact]
	public void TheTickerScrollsUnreadNewsAndWaitsForTheirTech(){
		Play.Start();
		Play.Do("Load.tutorialToggle", "Name.Open", "type inputName Freedom Front", "Name.Close");
		JsonData news = Play.Data("Ticker")["News"];
		int party = 0;
		for(int i = 0; i < news.Count; i++){
			// Only the party news and news that need a tech are left unread, so the ticker has
			// only the party news to show.
			Timeline.instance.newsRead[i] = i == party || news[i]["requirements"].ToString() != "" ? "0" : "1";
		}
		// Waits up to 100 seconds for the party news to be read.
		for(int t = 0; t < 100 && Timeline.instance.newsRead[party] == "0"; t++) Play.Do("wait 1");
		// [/Party/] in the news text is replaced by the party name.
		Assert.Contains("newsText: " + news[party]["news"].ToString().Replace("[/Party/]", "Freedom Front"), Play.Do("show"));
		// News without a requirement stays read, and news with one stays unread while its tech is
		// not bought.
		Assert.All(Enumerable.Range(0, news.Count), i => Assert.Equal(news[i]["requirements"].ToString() == "" ? "1" : "0", Timeline.instance.newsRead[i]));
		Influence.Increase(10);
		// Buying Free Healthcare makes its news eligible, and within 100 seconds it is read.
		Play.Do("SnapPanel.ScrollToPolicy", "wait 1", "tap Free Healthcare", "tap policyActionButton", "SnapPanel.ScrollToMap", "wait 100");
		int healthcare = Enumerable.Range(0, news.Count).Single(i => news[i]["requirements"].ToString() == "Free Healthcare");
		Assert.Equal("1", Timeline.instance.newsRead[healthcare]);
	}

	[Fact]
	public void TheFoxBarksOnEnteringAScreenAndStops(){
		Play.NewGame();
		Play.Do("SnapPanel.ScrollToPolicy", "wait 3");
		// Entering the policy screen brings the fox with a line from the Talk list in the Fox
		// data.
		Assert.True(Barks.instance.foxGroupPolicy.activeInHierarchy);
		JsonData talk = Play.Data("Fox")["Talk"];
		Assert.Contains(Barks.instance.barkTextPolicy.text, Enumerable.Range(0, talk.Count).Select(i => talk[i].ToString()));
		Play.Do("Barks.Stop");
		Assert.False(Barks.instance.foxGroupPolicy.activeInHierarchy);
		// After Barks.Stop hides it, the control screen shows its own fox.
		Play.Do("SnapPanel.ScrollToMap", "wait 2", "SnapPanel.ScrollToControl", "wait 1");
		Assert.True(Barks.instance.foxGroupControl.activeInHierarchy);
	}

	[Fact]
	public void TheGamesPlayedFileIsWrittenAndReadBack(){
		Play.Start();
		string file = Path.Combine(Application.dataPath, "Configs", "Save.json");
		File.Delete(file);
		Game.gamesPlayed = 4;
		// With no file, Save.Out creates it from the count in memory and leaves the count at 4.
		Play.Do("Save.Out");
		Assert.Equal(4, Game.gamesPlayed);
		Assert.Contains("\"gamesPlayed\": \"4\"", File.ReadAllText(file));
		Game.gamesPlayed = 7;
		// Save.In stores 7, so the next Save.Out reads 7 back over the 0 in memory.
		Play.Do("Save.In");
		Game.gamesPlayed = 0;
		Play.Do("Save.Out");
		Assert.Equal(7, Game.gamesPlayed);
	}

	[Fact]
	public void TheFadePanelShowsAndFadesOut(){
		Play.NewGame();
		Play.Start(keep: true);
		// A restart shows the fade panel, which is gone within two seconds; Effects.Fade shows it
		// again with alpha below 1.
		Assert.True(Effects.instance.fadePanel.activeInHierarchy);
		Play.Do("wait 2");
		Assert.False(Effects.instance.fadePanel.activeInHierarchy);
		Play.Do("Effects.Fade");
		Assert.True(Effects.instance.fadePanel.activeInHierarchy && Effects.instance.fadeImage.color.a < 1);
		Play.Do("wait 2");
		Assert.False(Effects.instance.fadePanel.activeInHierarchy);
	}

	/// <summary>
	/// Name of the current tutorial step, looked up in the steps list by tutorialStep.
	/// </summary>
	static string Step { get { return Tutorial.instance.steps[Tutorial.instance.tutorialStep].name; } }

	/// <summary>Taps every influence pin until nothing is left but the tutorial's break.</summary>
	static void CollectUntilBreak(){
		// For up to 400 game seconds, taps every pin each second until the tutorial panel comes
		// back.
		for(int t = 0; t < 400 && !Tutorial.instance.tutorialPanel.activeInHierarchy; t++){
			foreach(GameObject pin in GameObject.FindGameObjectsWithTag("Pin")) Play.Do("tap " + pin.name);
			Play.Do("wait 1");
		}
		Assert.True(Tutorial.instance.tutorialPanel.activeInHierarchy && Tick.pause);
	}

	/// <summary>Moves the tutorial on n times, each once its text has typed out.</summary>
	static void Next(int n = 1){
		for(int i = 0; i < n; i++) Play.Do("wait 3", "Tutorial.nextStep");
	}

	[Fact]
	public void TheTutorialRunsEveryStepAndItsBreaks(){
		Play.Start();
		Play.Do("Name.Open", "Name.Close");
		// The tutorial opens at Influence1; two steps later its pin sits at the fixed spot 240,
		// 400.
		Assert.Equal("Influence1", Step);
		Next(2);
		Assert.Equal(new Vector2(240, 400), GameObject.FindGameObjectWithTag("Pin").transform.localPosition);
		Next();
		Play.Do("wait 2");
		// One more step and two seconds give 10 influence and lead to the Ideology1 step.
		Assert.Equal(10, Influence.Amount);
		Assert.Equal("Ideology1", Step);
		Next(2);
		Assert.Equal(0, SnapPanel.instance.minScreenNum);
		Next();
		Assert.Equal("Time for Change", TechControl.instance.detailsTitle.text);
		Next(2);
		// The tutorial buys Time for Change itself, then closes its panel and resumes the clock.
		Assert.True(Play.Find<Tech>("Time for Change").got);
		Assert.False(Tutorial.instance.tutorialPanel.activeInHierarchy || Tick.pause);

		// Between breaks, play goes on with a bought policy and collected pins up to the Regions1
		// break.
		Play.Do("wait 1", "SnapPanel.ScrollToPolicy", "wait 1", "tap Flag in Every School", "tap policyActionButton", "SnapPanel.ScrollToMap", "wait 1");
		CollectUntilBreak();
		Assert.Equal("Regions1", Step);
		Next();
		// The Regions steps select Palm Coast, and later steps end with Veterans Fund bought.
		Assert.Equal("Palm Coast", Tips.instance.currentRegion.name);
		Next(2);
		Assert.Equal(2, SnapPanel.instance.minScreenNum);
		Next(2);
		Play.Do("wait 1");
		Assert.True(Play.Find<Tech>("Veterans Fund").got);
		Next();
		Assert.Equal("Election1", Step);
		Assert.False(Tick.pause);

		// After 92 more seconds the election break opens, with the election count above 90.
		Play.Do("wait 92");
		Assert.True(Tutorial.instance.tutorialPanel.activeInHierarchy && Election.count > 90);
		Next(3);
		// Plays the election through so that collecting can lead on to the revolution break.
		Play.Do("wait 95", "Election.electionCount", "wait 3", "Election.closeElection", "wait 8", "Election.accept");

		CollectUntilBreak();
		Assert.True(Game.Day > 250);
		Assert.Equal("Revolution1", Step);
		float support = Support.SupportAmount;
		Next(2);
		Play.Do("wait 2");
		// The revolution steps lower average regional support below the amount before them.
		Assert.True(Game.regions.Average(r => r.localSupport) < support);
		Assert.Equal("Revolution3", Step);
		Next(4);
		// After the last steps the tutorial is off, the clock runs, and decisions and events are
		// switched on.
		Assert.False(Tutorial.instance.runTutorial || Tick.pause);
		Assert.True(DecisionControl.instance.decisionsOn && Events.instance.eventsOn);

		// A restart keeps the tutorial off and the control panel button enabled.
		Play.Start(keep: true);
		Assert.False(Tutorial.instance.runTutorial);
		Assert.True(Tutorial.instance.controlPanelButton.enabled);
	}
}
