/*
 * Each loader scene is opened and given one Host.Step, after which it must have loaded its target
 * scene. The credits loader also copies the run into "Holder" keys and resets the stats before it
 * plays the credits in "Level".
 */
using UnityEngine;
using Xunit;

public class LoaderTests
{
	[Fact]
	public void CreditsLoaderSavesHoldersResetsStatsAndPlaysTheCreditsLevel()
	{
		// After the step, current level 7, health 12 and head durability 40 are in their holders,
		// and the stats are reset to 25 and 100. Unset keys give manaHolder 0 but
		// belt_durabilityHolder 100.
		Play.Open("CreditsLoader", ("currentLevel", 7), ("health", 12), ("head_durability", 40));
		Host.Step();
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal(22, PlayerPrefs.GetInt("currentLevel"));
		Assert.Equal(7, PlayerPrefs.GetInt("currentLevelHolder"));
		Assert.Equal(12, PlayerPrefs.GetInt("healthHolder"));
		Assert.Equal(0, PlayerPrefs.GetInt("manaHolder"));
		Assert.Equal(25, PlayerPrefs.GetInt("health"));
		Assert.Equal(25, PlayerPrefs.GetInt("mana"));
		Assert.Equal(40, PlayerPrefs.GetInt("head_durabilityHolder"));
		Assert.Equal(100, PlayerPrefs.GetInt("belt_durabilityHolder"));
		Assert.Equal(100, PlayerPrefs.GetInt("head_durability"));
		Assert.Equal(1, PlayerPrefs.GetInt("isCredits"));

		// Running the loader again must not overwrite currentLevelHolder with the 22 it has just
		// set.
		Play.Do("load CreditsLoader", "wait 0.1");
		Assert.Equal(7, PlayerPrefs.GetInt("currentLevelHolder"));
		Assert.Equal("Level", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("levelLoader", "Level")]
	[InlineData("splash", "Level")]
	[InlineData("backToMenuLoader", "gameStartMenu")]
	[InlineData("levelLoading_Loader", "levelLoading")]
	[InlineData("BetweenLevelLoading_Loader", "BetweenLevelLoading")]
	public void LoaderLoadsItsScene(string loader, string scene)
	{
		Play.Open(loader);
		Host.Step();
		Assert.Equal(scene, Application.loadedLevelName);
	}
}
