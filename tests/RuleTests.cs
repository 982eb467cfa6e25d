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
