// The start menu (gameStartMenu): the main menu and, one screen to the right, the trait menu.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds gameStartMenu. Both screens hang under menuParent, and the trait menu lies 1536
	/// units, one screen width, to the right of the main menu.
	/// </summary>
	static void Menu()
	{
		var camera = MainCamera();
		// The camera is renamed but keeps the MainCamera tag, so Camera.main still finds it and
		// the commands can map objects to screen points.
		camera.name = "UICamera";
		var menu = Script<startMenu>("startMenu");
		// Register sets debug before any scene is built.
		menu.isDebug = debug;
		menu.UICamera = camera;
		// rateUs shares the startMenu object, so a message sent to that object reaches both
		// scripts. The itms-apps scheme is the key that Application.OpenURL looks up in Host.apps.
		menu.gameObject.AddComponent<rateUs>().rateUrl = "itms-apps://itunes.apple.com/app/id000000000";
		menu.audioSrc = menu.gameObject.AddComponent<AudioSource>();
		menu.menuSelectionAudio = Clip("menuSelectionAudio");
		menu.cardDragAudio = Clip("cardDragAudio");
		menu.cardRejectionAudio = Clip("cardRejectionAudio");
		menu.cardLocked1Audio = Clip("cardLocked1Audio");
		menu.cardLocked2Audio = Clip("cardLocked2Audio");
		menu.startNewGameBtnAudio = Clip("startNewGameBtnAudio");
		menu.unlockTraitAudio = Clip("unlockTraitAudio");
		menu.cardSelectedZoomAudio = Clip("cardSelectedZoomAudio");
		// At y 3000 the effect starts above the top of a 2048-high screen centred on the camera.
		menu.traitUnlockFX = Obj("traitUnlockFX", 0, 3000);

		menu.menuParent = Obj("menuParent", 0, 0);
		var main = menu.mainMenu = Obj("mainMenu", 0, 0, menu.menuParent);
		Button("btn_NewGame", 0, 500, main);
		// Sprite id 0 names the normal Continue logo and id 1 the disabled one.
		menu.btnContinue = Button("btn_Continue", 0, 300, main).AddComponent<tk2dSprite>();
		menu.btnContinue.collection = new[] { "Logo_Continue", "Logo_Continue_disabled" };
		Button("btn_Tutorial", 0, 100, main);
		Button("btn_Settings", 0, -100, main);
		Button("btn_GameCenter", 0, -300, main);
		Button("btn_Credits", 0, -500, main);
		// The anchor sits at the bottom-left corner of a 1536 by 2048 screen centred on the
		// origin. Its buttons are offsets from that corner, so btn_Twitter lands at world (-618,
		// -924).
		var anchor = Obj("leftBottomAnchor", -768, -1024, main);
		menu.leftBottomAnchor = anchor.transform;
		menu.twitterBtn = Button("btn_Twitter", 150, 100, anchor).transform;
		Button("btn_TwitterFred", 350, 100, anchor);
		Button("btn_TwitterIan", 550, 100, anchor);

		// Every child of the trait menu is placed relative to it, so its items sit at world x 1536
		// plus their own x.
		var trait = menu.traitMenu = Obj("traitMenu", 1536, 0, menu.menuParent);
		Button("Btn_Back", -600, 900, trait);
		menu.traitBanner1 = Obj("traitBanner1", 0, 750, trait);
		menu.traitBanner2 = Inactive(Obj("traitBanner2", 0, 750, trait));
		menu.traitBannerShieldObj = Obj("traitBannerShield", 0, 750, trait);
		menu.traitCardCorrect = Inactive(Obj("traitCardCorrect", 0, 200, trait));
		menu.traitCardIncorrect = Inactive(Obj("traitCardIncorrect", 0, 200, trait));
		menu.cardHolders = Obj("cardHolders", 0, 434.04f, trait);
		// The places must be built after traitCardCorrect and traitCardIncorrect are assigned
		// above, since Place hands those two objects to each place.
		menu.posCardPlace = Place("posCardPlace", -360, menu.cardHolders, "posTraitCard", menu);
		menu.negCardPlace = Place("negCardPlace", 360, menu.cardHolders, "negTraitCard", menu);
		menu.gemUnlockPlace = Place("gemUnlockPlace", 0, trait, "lockedTraitCard", menu);
		menu.gemLockPlace = Obj("gemLockPlace", 0, 0, trait);
		// These markers sit at z -1 in front of their places, which are at z 0.
		menu.posTraitPos = Obj("posTraitPos", 0, 0, menu.posCardPlace, -1).transform;
		menu.negTraitPos = Obj("negTraitPos", 0, 0, menu.negCardPlace, -1).transform;
		menu.lockedTraitPos = Obj("lockedTraitPos", 0, 0, menu.gemUnlockPlace, -1).transform;
		menu.gemCountTxt = Obj("gemCountTxt", 0, -180, trait).AddComponent<TextMesh>();
		menu.newPosTrait = Inactive(Obj("newPosTrait", -700, -250, trait));
		menu.newNegTrait = Inactive(Obj("newNegTrait", 700, -250, trait));
		menu.posTraitHide = Inactive(Obj("posTraitHide", 0, -450, trait));
		// At local x 1536 these two sit a further screen right of the trait menu, at world x 3072.
		menu.negTraitHide = Obj("negTraitHide", 1536, -450, trait);
		menu.lockedTraitHide = Obj("lockedTraitHide", 0, 0, trait);
		menu.traitAcceptSection = Obj("traitAcceptSection", 1536, 0, trait);
		Button("NewCharGoBtn", 0, -850, menu.traitAcceptSection);

		// A card's parent.parent is traitCardsParent; the empty (locked) cards sit one level deeper.
		menu.traitCardsParent = Obj("traitCardsParent", 0, 0, trait);
		menu.posTraitCardsParent = Obj("posTraitCards", 0, 0, menu.traitCardsParent);
		// At local x 1536 the negative cards lie one screen right of the positive ones.
		menu.negTraitCardsParent = Obj("negTraitCards", 1536, 0, menu.traitCardsParent);
		menu.positiveTraits = Cards("posTrait", "posTraitCard", menu.posTraitCardsParent, true);
		// The empty cards start inactive and are tagged lockedTraitCard, the tag that
		// gemUnlockPlace expects.
		menu.positiveTraits_empty = Cards("posTraitEmpty", "lockedTraitCard", Obj("posLockedTraitCards", 0, 0, menu.posTraitCardsParent), false);
		menu.negativeTraits = Cards("negTrait", "negTraitCard", menu.negTraitCardsParent, true);
		menu.negativeTraits_empty = Cards("negTraitEmpty", "lockedTraitCard", Obj("negLockedTraitCards", 0, 0, menu.negTraitCardsParent), false);
	}

	/// <summary>
	/// Every button gets the same 300 by 120 box, centred on its position.
	/// </summary>
	static GameObject Button(string name, float x, float y, GameObject parent) { return Box(Obj(name, x, y, parent), 300, 120); }

	/// <summary>
	/// The box is marked as a trigger, which is what makes the host's trigger pass send it
	/// OnTriggerEnter and OnTriggerExit. All three places share the same two indicator objects, so
	/// a correct or incorrect drop on any place shows the same indicator.
	/// </summary>
	static GameObject Place(string name, float x, GameObject parent, string cardTag, startMenu menu)
	{
		var place = Box(Obj(name, x, 0, parent), 300, 400);
		place.collider.isTrigger = true;
		var script = place.AddComponent<traitCardPlace>();
		script.cardTag = cardTag;
		script.traitCardCorrect = menu.traitCardCorrect;
		script.traitCardIncorrect = menu.traitCardIncorrect;
		return place;
	}

	/// <summary>
	/// Each call makes three cards at local x -450, 0 and 450, and y -450, tagged to match a
	/// place's cardTag. The 0.25 scale does not shrink the 250 by 350 box, as the collider size
	/// ignores scale.
	/// </summary>
	static GameObject[] Cards(string name, string tag, GameObject parent, bool active)
	{
		return Enumerable.Range(0, 3).Select(i =>
		{
			var card = Box(Obj(name + i, -450 + 450 * i, -450, parent), 250, 350);
			card.tag = tag;
			card.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
			card.AddComponent<SpriteRenderer>();
			card.SetActive(active);
			return card;
		}).ToArray();
	}
}
