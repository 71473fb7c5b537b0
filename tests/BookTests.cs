/*
 * Drives the map screen "levelLoading" and the level start screen "BetweenLevelLoading" through
 * Play, and checks the results in object states, positions and Host.log entries. Each test starts
 * from Play.Open, which makes a fresh PlayerPrefs file with the given keys and clears the log.
 * Timed checks come in pairs: one "not yet" after a wait and one "now" after a further wait. The
 * pair brackets the moment a delayed event fires.
 */
using UnityEngine;
using Xunit;

public class BookTests
{
	[Fact]
	public void MapShowsProgressAndTheGoButtonStartsTheLevel()
	{
		// The grave's level 12 lies ahead of current level 10, so the screen moves tombLoc; the
		// next test checks the opposite case.
		Play.Open("levelLoading", ("currentLevel", 10), ("tombLevel", 12));
		Assert.Equal(new Vector3(-372, -251, 0), Play.Find("goButton").transform.position);
		Assert.Equal(new Vector3(-377, -335, 0), Play.Find("tombLoc").transform.localPosition);
		// For level 10, pathMask1 and loc2 are hidden and locDone2 is shown, while locDone3 is not
		// shown yet.
		Assert.False(Play.Find("pathMask1").activeSelf);
		Assert.True(Play.Find("pathMask2").activeSelf);
		Assert.False(Play.Find("loc2").activeSelf);
		Assert.True(Play.Find("locDone2").activeSelf);
		Assert.False(Play.Find("locDone3").activeSelf);
		Assert.Contains("sound: closeUpAreaAudio", Host.log);

		// The next path mask animates by 1 second, but highlight3 and loc3's animation only start
		// somewhere between 1 and 3 seconds.
		Play.Do("wait 1");
		Assert.True(Play.Find("pathMask2").animation.isPlaying);
		Assert.False(Play.Find("highlight3").activeSelf);
		Play.Do("wait 2");
		Assert.True(Play.Find("highlight3").activeSelf);
		Assert.True(Play.Find("loc3").animation.isPlaying);

		// A tap on the page rather than on a button logs the missed-click sound.
		Play.Do("tap page");
		Assert.Contains("sound: missedClickAreaAudio", Host.log);
		// The mission sound is logged right after the tap, while the scene change lands between
		// 1.2 and 1.4 seconds later.
		Play.Do("tap goButton", "wait 1.2");
		Assert.Contains("sound: doMissionAudio", Host.log);
		Assert.DoesNotContain("scene: BetweenLevelLoading_Loader", Host.log);
		Play.Do("wait 0.2");
		Assert.Contains("scene: BetweenLevelLoading_Loader", Host.log);
	}

	[Fact]
	public void GraveStaysWhereTheScenePutItWhenItsLevelIsBehind()
	{
		// tombLevel 9 is behind currentLevel 10, so tombLoc keeps the position (600, -900) it had
		// in the scene.
		Play.Open("levelLoading", ("currentLevel", 10), ("tombLevel", 9));
		Assert.Equal(new Vector3(600, -900, 0), Play.Find("tombLoc").transform.localPosition);
	}

	[Fact]
	public void MapWithNoSavedLevelWritesLevelOneAndShowsTheIsle()
	{
		// With no saved keys at all, the screen itself writes currentLevel 1 and places the button
		// at the first area.
		Play.Open("levelLoading");
		Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
		Assert.Equal(new Vector3(-375, -711, 0), Play.Find("goButton").transform.position);
		Assert.True(Play.Find("highlight0").activeSelf);
	}

	[Fact]
	public void MapIgnoresTapsInItsFirstSecond()
	{
		// Taps made 0.5 seconds in are dropped: even 2 seconds later the button is still there, no
		// sound is logged and the scene is unchanged.
		Play.Open("levelLoading", ("currentLevel", 5));
		Play.Do("wait 0.5", "tap goButton", "tap page", "wait 2");
		Assert.True(Play.Find("goButton").activeSelf);
		Assert.DoesNotContain("sound: missedClickAreaAudio", Host.log);
		Assert.Equal("levelLoading", Application.loadedLevelName);
	}

	[Fact]
	public void StartScreenShowsTheLevelAndGoStartsItOnce()
	{
		Play.Open("BetweenLevelLoading", ("currentLevel", 5));
		Assert.Equal("chapter2", Play.Get<tk2dSprite>("chapter").collection[Play.Get<tk2dSprite>("chapter").spriteId]);
		Assert.True(Play.Find("textDesc5").activeSelf);
		Assert.False(Play.Find("textDesc6").activeSelf);
		Assert.Equal("adventureBook_Monovis", Play.Get<SpriteRenderer>("background").sprite.name);

		// A tap at once is ignored; after 0.25 seconds only the first of two taps counts, so the
		// start sound appears exactly once.
		Play.Do("tap goButton");
		Assert.True(Play.Find("goButton").activeSelf);
		Play.Do("wait 0.25", "tap goButton", "tap goButton");
		Assert.False(Play.Find("goButton").activeSelf);
		Assert.Single(Host.log, "sound: startMissionAudio");
		// The levelLoader scene follows the accepted tap between 0.7 and 0.9 seconds later.
		Play.Do("wait 0.7");
		Assert.DoesNotContain("scene: levelLoader", Host.log);
		Play.Do("wait 0.2");
		Assert.Contains("scene: levelLoader", Host.log);
	}

	[Fact]
	public void StartScreenShowsTheThirdChapterAndTheLastArea()
	{
		// Level 21 gives chapter spriteId 2, the third entry, and the Northvale background.
		Play.Open("BetweenLevelLoading", ("currentLevel", 21));
		Assert.Equal(2, Play.Get<tk2dSprite>("chapter").spriteId);
		Assert.True(Play.Find("textDesc21").activeSelf);
		Assert.Equal("adventureBook_Northvale", Play.Get<SpriteRenderer>("background").sprite.name);
	}

	[Theory]
	[InlineData("levelLoading")]
	[InlineData("BetweenLevelLoading")]
	public void SavedMuteSettingsSilenceTheScreen(string scene)
	{
		// Play.Open has just unpaused SoundManager and set the volume to 1, so within 0.1 seconds
		// the scene must read the saved mutes and undo both.
		Play.Open(scene, ("currentLevel", 2), ("muteMusic", 1), ("muteFX", 1));
		Play.Do("wait 0.1");
		Assert.True(SoundManager.IsPaused());
		Assert.Equal(0, AudioListener.volume);
	}
}
