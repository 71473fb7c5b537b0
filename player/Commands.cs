// The player's commands, one a line: tap NAME | tap X Y | drag NAME ONTO | wait SECONDS | load SCENE | show NAME.
using System;
using System.Globalization;
using UnityEngine;

public static class Commands
{
	public static void Do(string line)
	{
		// Splitting drops empty pieces, so extra spaces are harmless and a blank line does
		// nothing. A command short of its arguments, such as a bare wait, indexes past the array
		// and throws.
		var word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0) return;
		switch (word[0])
		{
			case "tap":
				// Exactly three words are read as screen coordinates. Any other count treats
				// word[1] as a name, so "tap a b c" taps the object named a.
				if (word.Length == 3) FingerGestures.RaiseFingerTap(0, new Vector2(Number(word[1]), Number(word[2])));
				else
				{
					var tapped = Find(word[1]);
					// Point maps through Camera.main at one unit per pixel. On a 1536 by 2048
					// screen, an object at world (100, 200) under a camera at the origin is tapped
					// at screen (868, 1224).
					if (tapped) FingerGestures.RaiseFingerTap(0, Point(tapped));
				}
				break;
			case "drag":
				var from = Find(word[1]);
				var onto = Find(word[2]);
				if (from && onto) Drag(Point(from), Point(onto));
				break;
			case "wait":
				// Host.Run rounds seconds times 30 to whole frames: "wait 0.5" runs 15 frames and
				// "wait 0.01" runs none.
				Host.Run(Number(word[1]));
				break;
			case "load":
				Load(word[1]);
				break;
			case "show":
				var shown = Find(word[1]);
				if (shown) Show(shown);
				break;
			default:
				Debug.Log("unknown command: " + line);
				break;
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on every locale. Text that is not a number
	/// throws FormatException.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static GameObject Find(string name)
	{
		// Host.Find prefers an active object of that name but falls back to an inactive one. So
		// show can report hidden objects, and tap or drag still aim at them.
		var found = Host.Find(name);
		if (!found) Debug.Log("no object named " + name);
		return found;
	}

	static Vector2 Point(GameObject o) { return Camera.main.WorldToScreenPoint(o.transform.position); }

	static void Drag(Vector2 from, Vector2 to)
	{
		// Begin and move are raised at once, then one frame runs before the release. Its Update,
		// coroutines and trigger checks all see the finger still down at the target.
		FingerGestures.RaiseFingerDragBegin(0, from, from);
		FingerGestures.RaiseFingerDragMove(0, to, to - from);
		Host.Step();
		FingerGestures.RaiseFingerDragEnd(0, to);
	}

	// As the game's play code would; the new scene is built in the next frame.
	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		// LoadLevel only marks the scene as pending. This Step builds it and runs the Start of its
		// scripts.
		Host.Step();
	}

	static void Show(GameObject o)
	{
		var t = o.transform;
		var text = o.name + ": active " + o.activeSelf + ", position " + t.position + ", local " + t.localPosition + ", scale " + t.localScale;
		var sprite = o.GetComponent<SpriteRenderer>();
		if (sprite) text += ", sprite " + (sprite.sprite ? sprite.sprite.name : "none");
		var tk2d = o.GetComponent<tk2dSprite>();
		// A negative spriteId prints without a name; any other value indexes collection.
		if (tk2d) text += ", tk2d sprite " + tk2d.spriteId + (tk2d.spriteId >= 0 ? " (" + tk2d.collection[tk2d.spriteId] + ")" : "");
		var mesh = o.GetComponent<TextMesh>();
		if (mesh) text += ", text " + mesh.text;
		if (o.renderer) text += ", layer " + o.renderer.sortingLayerName;
		Debug.Log(text);
	}
}
