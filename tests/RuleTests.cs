using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, each through the game's own code.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void StatTablesFallBackToLevelOneAndBoneRanksCapAtRainbow()
	{
		Assert.Equal(9, Constants.GetStatFromLevel(WeaponStats.Range, 5));
		Assert.Equal(0.1f, Constants.GetStatFromLevel(WeaponStats.FireRate, 5));
		Assert.Equal(0.5f, Constants.GetStatFromLevel(WeaponStats.FireRate, 6));
		Assert.Equal(25f, Constants.GetStatFromLevel(WeaponStats.Spread, 0));
		Assert.Equal(Color.green, Constants.GetColorFromStat(WeaponStats.Spread));
		Assert.Equal(2, Constants.BoneFromScore(250));
		Assert.Equal(7, Constants.BoneFromScore(5000));
	}
}
