/*
 * Plays the game's rules through the Play helper and asserts each outcome. Every test starts with
 * Play.NewGame, which resets all statics and deletes the saved files, so no test depends on
 * another. Most tests set statics directly, call one game method or typed command, and compare the
 * result with hand-worked numbers. Expected texts come from the game's own Resources JSON, so a
 * changed story or title does not break the tests.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RegionRules {

	[Fact]
	public void TickKeepsFiguresWithinBoundsAndNormalisesAnOvershoot(){
		Play.NewGame();
		Region region = Play.Find<Region>("Cosmopolis");
		// Opposition growth is zeroed so that only support moves in the first tick.
		Support.SupportGrowth = 360f;
		Support.OppositionGrowth = 0f;
		region.localSupport = 0.5f;
		region.localOpposition = 0.3f;
		region.localPower = 0f;
		region.tick();
		// 0.5 + 0.75 support and 0.3 opposition overshoot: normalised to 1.25 / 1.55 and the rest.
		Assert.Equal(1.25f / 1.55f, region.localSupport, 4);
		Assert.Equal(1f - 1.25f / 1.55f, region.localOpposition, 4);
		// A power of 5 is far past the top; the test expects tick to clamp it back to 1.
		region.localPower = 5f;
		region.tick();
		Assert.InRange(region.localSupport, 0f, 1f);
		Assert.Equal(1f, region.localPower);
		// Already full: the net growth is scaled up by 1 / 0.4 and opposition takes the rest.
		Support.SupportGrowth = 36f;
		region.localPower = 0f;
		region.localSupport = 0.7f;
		region.localOpposition = 0.3f;
		region.tick();
		Assert.Equal(0.7f + 0.075f / 0.4f, region.localSupport, 4);
		Assert.Equal(1f - region.localSupport, region.localOpposition, 4);
	}
}

public class NationalRules {

	[Fact]
	public void SupportAndPowerAreTheMeansOfTheRegions(){
		Play.NewGame();
		// The regions get evenly spaced figures so each mean is easy to work out: support 0 to 0.5
		// has mean 0.25, effective opposition 0 to 0.25 has mean 0.125, local opposition is 0.5
		// everywhere, and power 0 to 0.1 has mean 0.05.
		for(int i = 0; i < 6; i++){
			Game.regions[i].localSupport = 0.1f * i;
			Game.regions[i].localOpposition = 0.5f;
			Game.regions[i].effectiveOpposition = 0.05f * i;
			Game.regions[i].localPower = 0.02f * i;
		}
		// Set apart from the 0.25 mean, so the growth assert can tell this starting value from the
		// one Calculate writes.
		Support.SupportAmount = 0.2f;
		Support.OppostionAdjust = 0.3f;
		Support.Calculate();
		Power.Calculate();
		Assert.Equal(0.25f, Support.SupportAmount, 5);
		Assert.Equal(0.125f, Support.OppositionAmount, 5);
		Assert.Equal(0.5f, Support.OppositionGross, 5);
		// The expected control of 0.375 equals 0.25 + 0.125, the two means worked out above.
		Assert.Equal(0.375f, Support.Control, 5);
		Assert.Equal(0f, Support.minOpposition);
		Assert.Equal(0.2f + 0.3f + 0.1f, Support.OppositionGrowth, 5);
		Assert.Equal(0.05f, Power.Total, 5);
	}

	[Fact]
	public void AReservoirDropsAPinOnceEnoughCallsAndAWholeUnitAreSaved(){
		Play.NewGame();
		// The difficulty setting is fixed before Reset so the reservoir works at a known rate.
		Difficulty.setting = 1;
		Influence.instance.Reset();
		for(int call = 1; call <= 3; call++){
			Influence.instance.Reservoir();
		}
		// After three calls no Pin-tagged object exists yet.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Pin"));
		Influence.instance.Reservoir();
		Assert.Equal(1f, GameObject.FindGameObjectWithTag("Pin").GetComponent<Pin>().Amount);
		Assert.Equal(0.32f, Influence.Reserve, 4);
		// The new limit is only bounded, not pinned to one value.
		Assert.InRange(Influence.Limit, 3, 5);
	}

	[Fact]
	public void ATechsPriceAddsItsSurchargeAndItIsBuyableOnlyWhenEveryRuleHolds(){
		Play.NewGame();
		Tech healthcare = Play.Find<Tech>("Free Healthcare");
		// With this surcharge the price comes to 7, so 6.5 is half a unit short and exactly 7 is
		// enough.
		Ideology.socialismCost = 2;
		Influence.Amount = 6.5f;
		healthcare.Refresh();
		Assert.Equal(7f, healthcare.influenceCost);
		Assert.False(healthcare.buyable);
		Influence.Amount = 7f;
		healthcare.Refresh();
		Assert.True(healthcare.buyable && healthcare.Active.enabled);
		// A tech that is already owned can't be bought again, even with the money.
		healthcare.got = true;
		healthcare.Refresh();
		Assert.False(healthcare.buyable);
		Tech dinners = Play.Find<Tech>("Officer Dinners");
		// The control count sets the dinners' price to 15. Although 50 influence covers it, the
		// tech stays locked until it is known and the government level reaches 2.
		TechControl.ControlCount = 3;
		Influence.Amount = 50f;
		dinners.Refresh();
		Assert.Equal(15f, dinners.influenceCost);
		Assert.False(dinners.buyable || dinners.button.enabled);
		dinners.known = true;
		dinners.Refresh();
		Assert.False(dinners.buyable);
		Game.govLevel = 2;
		dinners.Refresh();
		Assert.True(dinners.buyable);
	}

	[Fact]
	public void TheVoteGivesOneOfFourResultsAndRiggingAddsFifteenPoints(){
		Play.NewGame();
		// The election is started through its typed command first, so Vote runs on a set-up
		// election.
		Play.Do("Election.electionCount");
		// Gives every region the same support and the complementary opposition, so the national
		// figure equals support. It then checks the title, the level from 1 to 4, and that rig is
		// cleared after each vote.
		void Vote(float support, bool rig, string result, int level){
			foreach(Region r in Game.regions){
				r.localSupport = support;
				r.effectiveOpposition = 1f - support;
			}
			Election.instance.rig = rig;
			Election.instance.Vote();
			Assert.Equal(result, Election.instance.titleText.text);
			Assert.Equal(level, Election.instance.level);
			Assert.False(Election.instance.rig);
		}
		Vote(0.1f, false, "Laughing Stock", 1);
		Vote(0.3f, false, "Minor Representation", 2);
		Vote(0.5f, false, "Coalition Partner", 3);
		Vote(0.7f, false, "Majority Government", 4);
		// A rigged 0.5 lands on the same result as an honest 0.7.
		Vote(0.5f, true, "Majority Government", 4);
	}
}

public class EndingRules {

	/// <summary>
	/// The expected story is the first entry of the named array in Resources/Ending.json.
	/// </summary>
	static string Story(string name){
		return Play.Data("Ending")[name][0].ToString();
	}

	[Fact]
	public void AWinTellsTheIdeologyThatOutweighsTheOtherTwoAndALossTheWeakestControl(){
		Play.NewGame();
		// A win needs SupportTotal above OppositionTotal, so 1 against 0.5 wins and 0 loses. "wait
		// 20" lets the revolt play out before the ending is read.
		void Revolt(bool won, int nationalism, int socialism, int capitalism, string story){
			Revolution.SupportTotal = won ? 1 : 0;
			Revolution.OppositionTotal = 0.5f;
			Ideology.nationalismCount = nationalism;
			Ideology.socialismCount = socialism;
			Ideology.capitalismCount = capitalism;
			Play.Do("Revolution.Revolt", "wait 20");
			Assert.Equal(won, Ending.wonGame);
			Assert.Equal(Story(story), Ending.instance.outcome.text);
		}
		// 7 beats 3 + 3 = 6, so nationalism wins. 5 against 4 picks socialism, and 2 against 1
		// picks capitalism. 5 against 6 is not enough, so the result is Mix.
		Revolt(true, 7, 3, 3, "Nationalism");
		Revolt(true, 0, 5, 4, "Socialism");
		Revolt(true, 1, 0, 2, "Capitalism");
		Revolt(true, 5, 3, 3, "Mix");
		TechControl.armyControl = 2;
		TechControl.policeControl = 3;
		TechControl.securityControl = 4;
		TechControl.criminalControl = 5;
		// Media has the lowest control, so a loss tells the Media story even though nationalism
		// dominates.
		TechControl.mediaControl = 1;
		TechControl.churchControl = 9;
		Revolt(false, 12, 0, 0, "Media");
	}

	[Fact]
	public void NoSupportOrFullOppositionAfterDayTwentyBringsTheEnd(){
		Play.NewGame();
		foreach(Region r in Game.regions) r.localSupport = 0;
		// Three days of zero support before day twenty do not bring the end.
		Play.Do("wait 3");
		Assert.False(Revolution.instance.confirmPanel.activeInHierarchy);
		Game.Day = 20;
		Play.Do("wait 1");
		// On day 20 the panel opens and the game pauses. It offers no decline button, only the
		// closing text.
		Assert.True(Revolution.instance.confirmPanel.activeInHierarchy && Tick.pause);
		Assert.False(Revolution.instance.declineButton.activeInHierarchy);
		Assert.Equal("Let's get this over", Revolution.instance.confirmButtonText.text);
	}
}

public class SnapPanelRules {

	[Fact]
	public void TheFrameFollowsThePanelByParallaxAtSixteenByNine(){
		Play.NewGame();
		Play.Do("SnapPanel.ScrollToPolicy", "wait 2");
		SnapPanel snap = SnapPanel.instance;
		// After two waited days the scroll has settled on the policy page, within a pixel of zero.
		Assert.InRange(snap.panel.anchoredPosition.x, -1f, 1f);
		// The frame's x is a fixed multiple of the panel's offset from -1534, so the frame moves
		// at a slower, opposite rate.
		Assert.Equal(-0.24119948f * (snap.panel.anchoredPosition.x + 1534f), snap.frame.anchoredPosition.x, 2);
	}
}

public class DecisionRules {

	/// <summary>
	/// The decision shown must have the title stored at the pin's own index in DecisionConfigs.
	/// Option B is then chosen to close it before the next tap.
	/// </summary>
	static void AssertOpensItsDecision(Decision pin){
		Play.Do("tap " + pin.name);
		Assert.Equal(Play.Data("DecisionConfigs")["Decisions"][pin.i]["title"].ToString(), DecisionControl.instance.titleText.text);
		Play.Do("DecisionControl.DecisionTime", "DecisionControl.chooseOptionB");
	}

	[Fact]
	public void APinTappedAfterACrisisCheckOrACrisisOpensItsOwnDecision(){
		Play.NewGame();
		// The slider is raised to 100 after seven days, so no further pins spawn beyond the three
		// counted next.
		Play.Do("DecisionControl.MoveEventSlider 2", "wait 7", "DecisionControl.MoveEventSlider 100");
		Decision[] pins = GameObject.FindGameObjectsWithTag("Event").Select(g => g.GetComponent<Decision>()).ToArray();
		Assert.Equal(3, pins.Length);
		AssertOpensItsDecision(pins[0]);
		Play.Do("wait 1");
		AssertOpensItsDecision(pins[1]);
		// 21 influence pays for both control actions, and returning to the map brings up the press
		// crisis before the last pin is tapped.
		Influence.Amount = 21;
		Play.Do("SnapPanel.ScrollToControl", "wait 1", "tap Veterans Fund", "tap controlActionButton", "tap Police Overtime", "tap controlActionButton", "SnapPanel.ScrollToMap", "wait 2");
		Assert.Equal("Press Exposé", DecisionControl.instance.titleText.text);
		Play.Do("DecisionControl.DecisionTime", "DecisionControl.chooseOptionB");
		AssertOpensItsDecision(pins[2]);
	}
}

public class AchievementRules {

	[Fact]
	public void CheckEarnsTheTrophiesWhoseRulesHoldAtThisDifficulty(){
		Play.NewGame();
		Difficulty.setting = 1;
		Ideology.nationalismCount = Ideology.socialismCount = Ideology.capitalismCount = 4;
		TechControl.churchControl = TechControl.mediaControl = TechControl.securityControl = 6;
		TechControl.criminalControl = 5;
		TechControl.ControlCount = 17;
		Game.Day = 700;
		Game.gamesWon[1] = 10;
		Play.Find<Region>("Beltway Capital District").localSupport = 1;
		AchievementControl.instance.check();
		string[] earned = AchievementControl.instance.achievements.Where(a => a.got[1]).Select(a => a.name).ToArray();
		// The list is compared in order, so the order of achievements in the controller matters.
		Assert.Equal(new[] { "God's Emissary", "Media Baron", "Big Brother", "Realpolitkian", "Bloodless Coup", "Capital Fellow", "Dictator for Life", "Keys to the Country" }, earned);
		Assert.All(AchievementControl.instance.achievements, a => Assert.False(a.got[0] || a.got[2]));
		// NewGame deleted Social.txt, so this line can only come from this check.
		Assert.Contains("GodsEmissary1 100", System.IO.File.ReadAllLines(System.IO.Path.Combine(Application.dataPath, "Social.txt")));
	}
}

public class SaveRules {

	/// <summary>Every value that SaveGame writes, as the game holds it.</summary>
	static object[] State(){
		Region r = Play.Find<Region>("Cosmopolis");
		return new object[] {
			Game.gamesPlayed, Game.mediumLocked, Game.hardLocked, Game.gameInProgress, Tutorial.InProgress, Game.instance.reset,
			Ideology.capitalismCount, Ideology.socialismCount, Ideology.nationalismCount,
			TechControl.armyControl, TechControl.policeControl, TechControl.securityControl, TechControl.criminalControl, TechControl.mediaControl, TechControl.churchControl, TechControl.ControlCount,
			Name.partyName, Tutorial.instance.tutorialStep, Tutorial.instance.runTutorial, string.Join(",", Game.gamesWon),
			Influence.Amount, Influence.Growth, Influence.startAmount, Revolution.instance.Effect, Support.SupportGrowth, Support.OppostionAdjust,
			Power.Total, Power.increment, Power.conversion, Game.Day, Tick.date, Election.count, Game.govLevel,
			string.Join("", Timeline.instance.newsRead), string.Join(",", Events.instance.eventTriggered),
			string.Join(",", Game.techs.Select(t => t.got + "" + t.known)),
			string.Join(",", r.demands), string.Join(",", r.demandsMet),
			string.Join(",", DecisionControl.instance.decisionTriggered)
		};
	}

	static float[] Local(){
		Region r = Play.Find<Region>("Cosmopolis");
		return new[] { r.localOpposition, r.localSupport, r.localPower };
	}

	[Fact]
	public void LoadGameRestoresEveryKeySaveGameWrote(){
		Play.NewGame();
		// Renames the party through the UI, then waits so that the name is in place before the
		// save.
		Play.Do("type inputName Freedom Front", "Name.Edit", "wait 3");
		Game.gamesPlayed = 3;
		Game.mediumLocked = false;
		Tutorial.InProgress = true;
		Ideology.capitalismCount = 2; Ideology.socialismCount = 3; Ideology.nationalismCount = 4;
		TechControl.armyControl = 1; TechControl.policeControl = 2; TechControl.securityControl = 3; TechControl.criminalControl = 4; TechControl.mediaControl = 5; TechControl.churchControl = 6; TechControl.ControlCount = 21;
		Tutorial.instance.tutorialStep = 5;
		Game.gamesWon[2] = 2;
		Influence.Amount = 12.5f; Influence.Growth = 0.7f;
		Revolution.instance.Effect = 0.4f;
		Support.SupportGrowth = 0.2f; Support.OppostionAdjust = 0.1f;
		Power.Total = 0.3f; Power.increment = 4f; Power.conversion = 20f;
		Election.count = 77;
		Game.govLevel = 3;
		Timeline.instance.newsRead[1] = "1";
		Events.instance.eventTriggered[1] = true;
		Play.Find<Tech>("Tax Cuts").got = true;
		Play.Find<Tech>("Free Trade").known = true;
		Play.Find<Region>("Cosmopolis").demandsMet[2] = true;
		DecisionControl.instance.decisionTriggered[4] = true;
		Game.SaveGame();
		object[] saved = State();
		float[] local = Local();
		Engine.Step();
		// keep: true restores fresh statics but leaves PlayerPrefs.json in place, so the new start
		// loads what SaveGame wrote.
		Play.Start(keep: true);
		Assert.Equal(saved, State());
		// LoadGame ticks each region once it is restored: one day's growth at most.
		Assert.All(local.Zip(Local()), v => Assert.InRange(v.Second - v.First, 0f, 0.001f));
	}
}
