/*
 * Checks behaviour in the "Level" scene: opponent cards are placed and tweened, and a card is
 * hidden by playing its clip backwards. It also covers the moment button giving way to the options
 * button and starting Everyplay recording, an effect's sorting layer, and spriteSwapper loading
 * and clearing its sprite.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Compares each axis to 2 decimal places, because tweened values are lerped by frame time and
	/// end close to their targets rather than exactly on them.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 2);
		Assert.Equal(expected.y, actual.y, 2);
		Assert.Equal(expected.z, actual.z, 2);
	}

	[Fact]
	public void OpponentCardsFollowTheirCasterThenShrinkIntoTheirSlots()
	{
		Play.Open("Level");
		// Zeroes the static counter so that the final count of 2 comes from the two setPosition
		// calls alone.
		randomLvl.aiCardCount = 0;
		var caster = Play.Find("caster").transform;
		var first = Play.Get<AIcard>("aiCard");
		// The second card is a copy of the first, made at the origin.
		var second = ((GameObject)Object.Instantiate(first.gameObject, Vector3.zero, Quaternion.identity)).GetComponent<AIcard>();

		first.setPosition(Vector3.zero, caster);
		Play.Do("wait 0.5");
		// 1.4 above the caster at (100, 200), from the main camera at the origin into the tk2d camera at (768, 1024).
		Near(new Vector3(868, 1225.4f, -9.5f), first.transform.position);
		// The second card is placed while the first is still moving. Between 0.8 and 2.1 seconds
		// the first card shrinks from 0.25 to 0.1 and settles at the origin with z 0.3.
		second.setPosition(Vector3.zero, caster);
		Play.Do("wait 0.8");
		Near(new Vector3(0.25f, 0.25f, 0.25f), first.transform.localScale);
		Play.Do("wait 1.3");
		Near(new Vector3(0.1f, 0.1f, 0.1f), first.transform.localScale);
		Near(new Vector3(0, 0, 0.3f), first.transform.position);
		Play.Do("wait 0.5");
		// The second card ends 70 units below the first, at (0, -70, 0.3).
		Near(new Vector3(0, -70, 0.3f), second.transform.position);
		Assert.Equal(2, randomLvl.aiCardCount);
	}

	[Fact]
	public void HidingACardPlaysItsClipBackwardsThenRemovesIt()
	{
		Play.Open("Level");
		var card = Play.Get<AIcard>("aiCard");
		// hide runs as a coroutine started directly, and its first step sets the clip to speed -1
		// at its end time, so it plays backwards.
		card.StartCoroutine(card.hide());
		var clip = card.animation["aiCard"];
		Assert.Equal(-1, clip.speed);
		Assert.Equal(clip.length, clip.time);
		Assert.True(card.animation.isPlaying);
		// After 0.3 seconds the card is inactive and its face is not drawn, but it still exists;
		// by 2.3 seconds it has been destroyed.
		Play.Do("wait 0.3");
		Assert.False(card.gameObject.activeSelf);
		Assert.False(Play.Find("aiCardFace").renderer.enabled);
		// A UnityEngine.Object converts to false once destroyed, so this checks that the card
		// still exists.
		Assert.True(card.gameObject);
		Play.Do("wait 2");
		Assert.False(card.gameObject);
	}

	[Fact]
	public void MomentButtonGivesBackTheOptionsAndRestartsRecordingWhenItsAnimationEnds()
	{
		Play.Open("Level");
		// The moment button stays for at least 1.9 seconds and is gone by 2.1 seconds, when the
		// options button and recording appear.
		Play.Do("wait 1.9");
		Assert.True(Play.Find("momentButton").activeSelf);
		Assert.False(Play.Find("optionsBtn").activeSelf);
		Play.Do("wait 0.2");
		Assert.False(Play.Find("momentButton").activeSelf);
		Assert.True(Play.Find("optionsBtn").activeSelf);
		Assert.True(Everyplay.IsRecording());
		Assert.Contains("Everyplay: recording, at most 1 min", Host.log);
	}

	[Fact]
	public void EffectIsMovedToTheForegroundLayer()
	{
		Play.Open("Level");
		Assert.Equal("Foreground", Play.Find("effect").renderer.sortingLayerName);
	}

	[Fact]
	public void SpriteSwapperLoadsItsSpriteWhenEnabledAndClearsItWhenDisabled()
	{
		Play.Open("Level");
		var swapper = Play.Get<spriteSwapper>("sprite");
		var shown = swapper.GetComponent<SpriteRenderer>();
		Assert.Equal("adventureBook_Isle", shown.sprite.name);
		swapper.gameObject.SetActive(false);
		Assert.Null(shown.sprite);

		// With mySprite empty, enabling the object again leaves the sprite that is already set in
		// place.
		var kept = new Sprite();
		shown.sprite = kept;
		swapper.mySprite = "";
		swapper.gameObject.SetActive(true);
		Assert.Same(kept, shown.sprite);
	}
}
