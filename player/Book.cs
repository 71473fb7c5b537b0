// The adventure-book map (levelLoading) and the level start screen (BetweenLevelLoading).
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	// The seven areas, as the go button stands on them.
	static readonly Vector3[] areas = { new Vector3(-375, -711), new Vector3(378, -711), new Vector3(245, -81), new Vector3(-372, -251), new Vector3(189, 365), new Vector3(473, 717), new Vector3(-313, 815) };

	static void Map()
	{
		var camera = MainCamera();
		// The page has a 1536 by 2048 box, the whole screen that Register sets, at z 1.
		// Physics.Raycast takes the lowest z, so the go button at z 0 wins wherever both boxes
		// hold a tap.
		var page = Box(Obj("page", 0, 0, null, 1), 1536, 2048);
		// The loadLevel script sits on its own root object named adventureBook, apart from the
		// page. Its audio source is added to that same object.
		var map = Script<loadLevel>("adventureBook");
		map.mainCamera = camera;
		map.goButton = Box(Obj("goButton", 0, 0), 150, 150);
		map.tombLoc = Obj("tombLoc", 600, -900).transform;
		// The pathMask and locDone rows have six items and the loc and highlight rows have seven,
		// taken in order from areas. Only pathMask and loc start active and carry an animation
		// clip.
		map.pathMask = Row("pathMask", 6, page, true, "pathMask");
		map.loc = Row("loc", 7, page, true, "loc");
		map.highlight = Row("highlight", 7, page, false, null);
		map.locDone = Row("locDone", 6, page, false, null);
		map.audioSrc = map.gameObject.AddComponent<AudioSource>();
		map.doMissionAudio = Clip("doMissionAudio");
		map.closeUpAreaAudio = Clip("closeUpAreaAudio");
		map.missedClickAreaAudio = Clip("missedClickAreaAudio");
	}

	/// <summary>
	/// Item i is named name + i and placed at areas[i] under parent, so count must not pass the
	/// seven entries of areas. A null clip adds no Animation; any other clip name gets a one-second
	/// clip.
	/// </summary>
	static GameObject[] Row(string name, int count, GameObject parent, bool active, string clip)
	{
		return Enumerable.Range(0, count).Select(i =>
		{
			// The parent is set before the local position, so an area point is relative to the
			// page. Under the page at (0,0,1) each item lands at world z 1.
			var o = Obj(name + i, areas[i].x, areas[i].y, parent);
			if (clip != null) Animated(o, clip, 1);
			o.SetActive(active);
			return o;
		}).ToArray();
	}

	static void StartScreen()
	{
		var camera = MainCamera();
		var screen = Script<levelStartScreen>("levelStartScreen");
		screen.mainCamera = camera;
		screen.startGraphic = Obj("startGraphic", 0, 0);
		// The button sits at z -1 and the background at z 1, so a raycast on the button's box
		// picks the button.
		screen.goButton = Box(Obj("goButton", 0, -700, null, -1), 300, 150);
		screen.chapter = Obj("chapter", 0, 700).AddComponent<tk2dSprite>();
		// Sprite ids 0 to 2 index these three names, which is what Commands.Show prints for the
		// chapter sprite.
		screen.chapter.collection = new[] { "chapter1", "chapter2", "chapter3" };
		screen.background = Obj("background", 0, 0, null, 1);
		screen.background.AddComponent<SpriteRenderer>();
		// The objects are named textDesc1 to textDesc22, so array index 0 holds textDesc1. Every
		// one of them starts inactive.
		screen.textDesc = Enumerable.Range(1, 22).Select(i => Inactive(Obj("textDesc" + i, 0, 0))).ToArray();
		screen.audioSrc = screen.gameObject.AddComponent<AudioSource>();
		screen.startMissionAudio = Clip("startMissionAudio");
	}
}
