using System.Linq;
using UnityEngine;
using Xunit;

public class RegionRules {

	[Fact]
	public void TickKeepsFiguresWithinBoundsAndNormalisesAnOvershoot(){
		Play.NewGame();
		Region region = Play.Find<Region>("Cosmopolis");
		Support.SupportGrowth = 360f;
		Support.OppositionGrowth = 0f;
		region.localSupport = 0.5f;
		region.localOpposition = 0.3f;
		region.localPower = 0f;
		region.tick();
		// 0.5 + 0.75 support and 0.3 opposition overshoot: normalised to 1.25 / 1.55 and the rest.
		Assert.Equal(1.25f / 1.55f, region.localSupport, 4);
		Assert.Equal(1f - 1.25f / 1.55f, region.localOpposition, 4);
		region.localPower = 5f;
		region.tick();
		Assert.InRange(region.localSupport, 0f, 1f);
		Assert.Equal(1f, region.localPower);
	}
}

public class SnapPanelRules {

	[Fact]
	public void TheFrameFollowsThePanelByParallaxAtSixteenByNine(){
		Play.NewGame();
		Play.Do("SnapPanel.ScrollToPolicy", "wait 2");
		SnapPanel snap = SnapPanel.instance;
		Assert.InRange(snap.panel.anchoredPosition.x, -1f, 1f);
		Assert.Equal(-0.24119948f * (snap.panel.anchoredPosition.x + 1534f), snap.frame.anchoredPosition.x, 2);
	}
}

public class DecisionRules {

	static void AssertOpensItsDecision(Decision pin){
		Play.Do("tap " + pin.name);
		Assert.Equal(Play.Data("DecisionConfigs")["Decisions"][pin.i]["title"].ToString(), DecisionControl.instance.titleText.text);
		Play.Do("DecisionControl.DecisionTime", "DecisionControl.chooseOptionB");
	}

	[Fact]
	public void APinTappedAfterACrisisCheckOrACrisisOpensItsOwnDecision(){
		Play.NewGame();
		Play.Do("DecisionControl.MoveEventSlider 2", "wait 7", "DecisionControl.MoveEventSlider 100");
		Decision[] pins = GameObject.FindGameObjectsWithTag("Event").Select(g => g.GetComponent<Decision>()).ToArray();
		Assert.Equal(3, pins.Length);
		AssertOpensItsDecision(pins[0]);
		Play.Do("wait 1");
		AssertOpensItsDecision(pins[1]);
		Influence.Amount = 21;
		Play.Do("SnapPanel.ScrollToControl", "wait 1", "tap Veterans Fund", "tap controlActionButton", "tap Police Overtime", "tap controlActionButton", "SnapPanel.ScrollToMap", "wait 2");
		Assert.Equal("Press Exposé", DecisionControl.instance.titleText.text);
		Play.Do("DecisionControl.DecisionTime", "DecisionControl.chooseOptionB");
		AssertOpensItsDecision(pins[2]);
	}
}
