/*
 * Drives the start menu "gameStartMenu": what the saved keys show, and dragging trait cards onto
 * their places or onto the gem unlock place. It also covers zooming and backing out, continue,
 * credits, link buttons, and the debug level stepper. Panel moves are checked through local x
 * positions: 0 is on screen, -1536 has slid out to the left and 1536 waits to the right. Most
 * steps are followed by a wait so that tweens finish before the check.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Opens the card panel with New Game and drops the first positive card on its place, waiting 2
	/// seconds after each step.
	/// </summary>
	static void ChoosePositiveCard() { Play.Do("tap btn_NewGame", "wait 2", "drag posTrait0 posCardPlace", "wait 2"); }
	static float X(string name) { return Play.Find(name).transform.localPosition.x; }

	[Fact]
	public void FirstStartShowsOnlyTheFirstCardsAndNoContinue()
	{
		// On a fresh start, Continue shows sprite 1 and cannot be tapped. Only the first card of
		// each side is open, and the other slots show their empty cards and the gem lock.
		Play.Open("gameStartMenu");
		Assert.Equal(1, Play.Get<tk2dSprite>("btn_Continue").spriteId);
		Assert.False(Play.Find("btn_Continue").collider.enabled);
		Assert.True(Play.Find("posTrait0").activeSelf);
		Assert.False(Play.Find("posTraitEmpty0").activeSelf);
		Assert.False(Play.Find("posTrait1").activeSelf);
		Assert.True(Play.Find("posTraitEmpty1").activeSelf);
		Assert.True(Play.Find("negTraitEmpty2").activeSelf);
		Assert.True(Play.Find("gemLockPlace").activeSelf);
		Assert.False(Play.Find("gemUnlockPlace").activeSelf);
		Assert.False(Play.Find("newPosTrait").activeSelf);
		// With the screen size the test host starts with, the menu records a tablet and puts the
		// Twitter button at x 150.
		Assert.Equal(1, PlayerPrefs.GetInt("isTablet"));
		Assert.Equal(150, X("btn_Twitter"));
	}

	[Fact]
	public void SavedStateShowsUnlockedCardsGemsMarkersAndMutes()
	{
		// Saved level 5 enables Continue (sprite 0). The saved unlocks open posTrait2 and
		// negTrait1, and newNegTrait makes both new-card markers show. Two gems show the unlock
		// place and the text "2", and the saved mutes pause the sound.
		Play.Open("gameStartMenu", ("currentLevel", 5), ("posTrait2", 1), ("negTrait1", 1), ("traitGem", 2), ("newNegTrait", 1), ("muteMusic", 1), ("muteFX", 1));
		Assert.Equal(0, Play.Get<tk2dSprite>("btn_Continue").spriteId);
		Assert.True(Play.Find("btn_Continue").collider.enabled);
		Assert.True(Play.Find("posTrait2").activeSelf);
		Assert.False(Play.Find("posTrait1").activeSelf);
		Assert.True(Play.Find("negTrait1").activeSelf);
		Assert.False(Play.Find("negTraitEmpty1").activeSelf);
		Assert.True(Play.Find("newNegTrait").activeSelf);
		Assert.True(Play.Find("newPosTrait").activeSelf);
		Assert.True(Play.Find("gemUnlockPlace").activeSelf);
		Assert.Equal("2", Play.Get<TextMesh>("gemCountTxt").text);
		Assert.True(SoundManager.IsPaused());
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void SmallerScreenOfAnotherShapeMovesTwitterAndSetsQuality()
	{
		Play.Open("gameStartMenu");
		// isTablet is deleted so the reload decides again; a 640 by 960 screen gives Twitter x 92,
		// quality level 4 and isTablet 0.
		PlayerPrefs.DeleteKey("isTablet");
		Screen.width = 640;
		Screen.height = 960;
		Play.Do("load gameStartMenu");
		Assert.Equal(92, X("btn_Twitter"));
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		Assert.Equal(0, PlayerPrefs.GetInt("isTablet"));
	}

	[Theory]
	[InlineData("currentLevel", 22)]
	[InlineData("currentLevelHolder", 22)]
	public void ContinueIsDisabledPastLevel21(string key, int level)
	{
		// Either key at 22 disables Continue, even with currentLevel 3.
		Play.Open("gameStartMenu", ("currentLevel", 3), (key, level));
		Assert.False(Play.Find("btn_Continue").collider.enabled);
	}

	[Fact]
	public void NewGameChoosesBothTraitsAndStartsAtLevelOne()
	{
		Play.Open("gameStartMenu", ("currentLevel", 9), ("negTrait2", 1), ("gold", 300), ("isRoom", 1));
		ChoosePositiveCard();
		// After the positive card is chosen, the card panel has slid to -1536 and the card now
		// hangs under posTraitPos.
		Assert.Equal(-1536, X("traitCardsParent"));
		Assert.Equal(Play.Find("posTraitPos").transform, Play.Find("posTrait0").transform.parent);
		Play.Do("drag negTrait2 negCardPlace", "wait 2");
		Assert.Equal(0, X("traitAcceptSection"));
		// Starting a new game saves the two chosen trait indexes, resets the level to 1, deletes
		// gold and isRoom, and loads the map loader.
		Play.Do("tap NewCharGoBtn", "wait 2");
		Assert.Equal(0, PlayerPrefs.GetInt("posTrait"));
		Assert.Equal(2, PlayerPrefs.GetInt("negTrait"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
		Assert.False(PlayerPrefs.HasKey("gold"));
		Assert.False(PlayerPrefs.HasKey("isRoom"));
		Assert.Contains("scene: levelLoading_Loader", Host.log);
	}

	[Fact]
	public void CardDroppedOnTheWrongPlaceOrNowhereIsRefused()
	{
		Play.Open("gameStartMenu");
		// A positive card dropped on the negative place shows the incorrect marker. A drop on a
		// banner is refused as well, so the reject sound is logged twice.
		Play.Do("tap btn_NewGame", "wait 2", "drag posTrait0 negCardPlace");
		Assert.True(Play.Find("traitCardIncorrect").activeSelf);
		Play.Do("wait 1", "drag posTrait0 traitBanner1", "wait 1");
		Assert.Equal(2, Host.log.FindAll(line => line == "sound: cardRejectionAudio").Count);
		// The refused card returns to (-450, -450) and the panel stays put. Starting without a
		// chosen card saves posTrait -1.
		Assert.Equal(new Vector3(-450, -450, 0), Play.Find("posTrait0").transform.localPosition);
		Assert.False(Play.Find("traitCardIncorrect").activeSelf);
		Assert.Equal(0, X("traitCardsParent"));
		Play.Do("tap NewCharGoBtn", "wait 2");
		Assert.Equal(-1, PlayerPrefs.GetInt("posTrait"));
	}

	[Fact]
	public void GemsUnlockEmptyCardsOfBothSides()
	{
		Play.Open("gameStartMenu", ("traitGem", 2));
		// Each unlock takes one gem: 2, then 1, then 0. It opens the card in its slot, and with no
		// gems left the unlock place is hidden.
		Play.Do("tap btn_NewGame", "wait 2", "drag posTraitEmpty1 gemUnlockPlace", "wait 3");
		Assert.Equal(1, PlayerPrefs.GetInt("posTrait1"));
		Assert.Equal(1, PlayerPrefs.GetInt("traitGem"));
		Assert.True(Play.Find("posTrait1").activeSelf);
		Assert.False(Play.Find("posTraitEmpty1").activeSelf);
		Assert.Equal(-450, Play.Find("posTrait1").transform.localPosition.y);

		Play.Do("drag posTrait0 posCardPlace", "wait 2", "drag negTraitEmpty2 gemUnlockPlace", "wait 3");
		Assert.Equal(1, PlayerPrefs.GetInt("negTrait2"));
		Assert.Equal(0, PlayerPrefs.GetInt("traitGem"));
		Assert.True(Play.Find("negTrait2").activeSelf);
		Assert.False(Play.Find("gemUnlockPlace").activeSelf);
	}

	[Fact]
	public void UnlockingIsRefusedWithoutGems()
	{
		Play.Open("gameStartMenu");
		// With no gems the unlock is refused: no key is written, the reject sound plays, and the
		// empty card stays.
		Play.Do("tap btn_NewGame", "wait 2", "drag posTraitEmpty1 gemUnlockPlace", "wait 3");
		Assert.False(PlayerPrefs.HasKey("posTrait1"));
		Assert.Contains("sound: cardRejectionAudio", Host.log);
		Assert.True(Play.Find("posTraitEmpty1").activeSelf);
	}

	[Fact]
	public void TappedCardZoomsInAndAnyNextTapOnlyZoomsItBack()
	{
		Play.Open("gameStartMenu");
		// A tapped card zooms to (0, 0, -5) at full scale.
		Play.Do("tap btn_NewGame", "wait 2", "tap posTrait0", "wait 1");
		Assert.Equal(new Vector3(0, 0, -5), Play.Find("posTrait0").transform.position);
		Assert.Equal(Vector3.one, Play.Find("posTrait0").transform.localScale);
		// The first Back only zooms the card back to its slot and turns its collider on again; the
		// menu stays out until the second Back.
		Play.Do("tap Btn_Back", "wait 1");
		Assert.Equal(new Vector3(-450, -450, 0), Play.Find("posTrait0").transform.position);
		Assert.Equal(-1536, Play.Find("menuParent").transform.localPosition.x);
		Assert.True(Play.Find("posTrait0").collider.enabled);
		Play.Do("tap Btn_Back", "wait 1.1");
		Assert.Equal(0, X("menuParent"));
	}

	[Fact]
	public void BackReturnsEveryPanelAndChosenCard()
	{
		Play.Open("gameStartMenu");
		ChoosePositiveCard();
		Play.Do("drag negTrait0 negCardPlace", "wait 2");
		Assert.Equal(0, X("traitAcceptSection"));
		// One Back undoes everything: both cards return to their card groups at (-450, -450), and
		// the panels and card holders go back to their starting places and scale.
		Play.Do("tap Btn_Back", "wait 1.1");
		Assert.Equal(0, X("menuParent"));
		Assert.Equal(Play.Find("posTraitCards").transform, Play.Find("posTrait0").transform.parent);
		Assert.Equal(new Vector3(-450, -450, 0), Play.Find("posTrait0").transform.localPosition);
		Assert.Equal(Play.Find("negTraitCards").transform, Play.Find("negTrait0").transform.parent);
		Assert.Equal(new Vector3(-450, -450, 0), Play.Find("negTrait0").transform.localPosition);
		Assert.True(Play.Find("negTrait0").collider.enabled);
		Assert.Equal(0, X("traitCardsParent"));
		Assert.Equal(1536, X("traitAcceptSection"));
		Assert.Equal(-360, X("posCardPlace"));
		Assert.Equal(new Vector3(0, 434.04f, 0), Play.Find("cardHolders").transform.localPosition);
		Assert.Equal(Vector3.one, Play.Find("cardHolders").transform.localScale);
		Assert.True(Play.Find("posTraitCards").activeSelf);
		Assert.True(Play.Find("traitBanner1").activeSelf);
	}

	[Fact]
	public void ContinueAfterTheCreditsRestoresTheRunFromItsHolders()
	{
		// Continuing after the credits (level 22) copies the holders back into currentLevel,
		// health and weapon_durability. It also sets continueGame and reaches "Level" through
		// LevelLoader.
		Play.Open("gameStartMenu", ("currentLevel", 22), ("currentLevelHolder", 8), ("healthHolder", 14), ("health", 25), ("weapon_durabilityHolder", 60), ("isRoom", 1));
		Play.Do("tap btn_Continue", "wait 1");
		Assert.Equal(8, PlayerPrefs.GetInt("currentLevel"));
		Assert.Equal(14, PlayerPrefs.GetInt("health"));
		Assert.Equal(60, PlayerPrefs.GetInt("weapon_durability"));
		Assert.Equal(1, PlayerPrefs.GetInt("continueGame"));
		Assert.Contains("scene: LevelLoader", Host.log);
		Assert.Equal("Level", Application.loadedLevelName);
	}

	[Fact]
	public void CreditsPlayTheCreditsLevel()
	{
		// Credits saves the current level 6 in its holder before the credits level plays.
		Play.Open("gameStartMenu", ("currentLevel", 6));
		Play.Do("tap btn_Credits", "wait 1");
		Assert.Contains("scene: CreditsLoader", Host.log);
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal(6, PlayerPrefs.GetInt("currentLevelHolder"));
	}

	[Fact]
	public void ButtonsOpenTheirPagesOrPrintTheirNames()
	{
		Play.Open("gameStartMenu");
		// The Twitter button logs both the app link and the web link while Host.apps has no
		// twitter entry. The Tutorial and Settings buttons only log their names.
		Play.Do("tap btn_GameCenter", "tap btn_Twitter", "tap btn_TwitterFred", "tap btn_TwitterIan", "tap btn_Tutorial", "tap btn_Settings");
		Assert.Contains("open url: itms-apps://itunes.apple.com/app/id000000000", Host.log);
		Assert.Contains("open url: twitter:///user?screen_name=studio_dev", Host.log);
		Assert.Contains("open url: http://www.twitter.com/studio_dev", Host.log);
		Assert.Contains("open url: http://www.twitter.com/art_dev", Host.log);
		Assert.Contains("open url: http://www.twitter.com/sound_dev", Host.log);
		Assert.Contains("Tutorial", Host.log);
		Assert.Contains("Settings", Host.log);
		// Once Host.apps lists twitter, only the app link is opened.
		Host.apps["twitter"] = 5;
		Host.log.Clear();
		Play.Do("tap btn_Twitter");
		Assert.Contains("open url: twitter:///user?screen_name=studio_dev", Host.log);
		Assert.DoesNotContain("open url: http://www.twitter.com/studio_dev", Host.log);
	}

	[Fact]
	public void DebugTapsStepTheStartLevel()
	{
		// In debug mode, each tap at screen point (1400, 100) steps the start level shown in
		// gemCountTxt. 22 taps show 22, and two more show 2, so the count wraps after 22. New game
		// then starts at level 2.
		Play.Open("gameStartMenu", true);
		for (int i = 0; i < 22; i++) Play.Do("tap 1400 100");
		Assert.Equal("22", Play.Get<TextMesh>("gemCountTxt").text);
		Play.Do("tap 1400 100", "tap 1400 100");
		Assert.Equal("2", Play.Get<TextMesh>("gemCountTxt").text);
		Play.Do("tap NewCharGoBtn", "wait 2");
		Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
	}
}
