// The scenes the code loads by name, built as the editor would lay them out: the GameObjects, the src/
// components and every field that the code reads. No scene files are written.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Register sets this flag and only the menu scene reads it.
	/// </summary>
	static bool debug;

	/// <summary>
	/// Register must run before the first LoadLevel, because a name missing from Host.scenes is
	/// only logged as an error. The 1536 by 2048 screen fixes the world-to-screen mapping at one
	/// unit per pixel. Scene names are matched ignoring case.
	/// </summary>
	public static void Register(bool isDebug)
	{
		debug = isDebug;
		Screen.width = 1536;
		Screen.height = 2048;
		Screen.dpi = 264;
		// The two preloader scenes share one script type and differ only in the scene name that it
		// is given.
		Host.scenes["levelLoading_Loader"] = () => Script<scenePreLoader>("loader").loadScene = "levelLoading";
		Host.scenes["BetweenLevelLoading_Loader"] = () => Script<scenePreLoader>("loader").loadScene = "BetweenLevelLoading";
		Host.scenes["levelLoader"] = () => Script<levelLoader>("loader");
		Host.scenes["CreditsLoader"] = () => Script<creditsLoader>("loader");
		Host.scenes["backToMenuLoader"] = () => Script<backToMenuLoader>("loader");
		Host.scenes["splash"] = () => Script<splashScreen>("splash");
		Host.scenes["Level"] = Level;
		Host.scenes["gameStartMenu"] = Menu;
		Host.scenes["levelLoading"] = Map;
		Host.scenes["BetweenLevelLoading"] = StartScreen;
	}

	// The level's parts that are this code's; its play code is not part of it.
	static void Level()
	{
		MainCamera();
		// This second camera has no MainCamera tag, so Camera.main stays the one built just above.
		var orth = Obj("tk2dCamera", 768, 1024, null, -10);
		orth.AddComponent<Camera>();
		orth.AddComponent<tk2dCamera>();
		Obj("caster", 100, 200);
		var card = Animated(Obj("aiCard", 0, 0), "aiCard", 0.25f);
		var face = Obj("aiCardFace", 0, 0, card);
		face.AddComponent<SpriteRenderer>();
		card.AddComponent<AIcard>().cardUI = face.AddComponent<uiCardInfo>();
		var moment = Animated(Obj("momentButton", 600, 900), "moment", 2);
		// Play starts the first clip, moment, so isPlaying holds for 2 seconds of simulated time.
		moment.animation.Play();
		moment.AddComponent<momentButton>().optionsBtn = Inactive(Obj("optionsBtn", 600, 900));
		var effect = Obj("effect", 0, 0);
		effect.AddComponent<ParticleSystem>();
		effect.AddComponent<Renderer>();
		effect.AddComponent<moveToForeground>();
		var sprite = Obj("sprite", 0, 0);
		sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<spriteSwapper>().mySprite = "adventureBook_Isle";
	}

	/// <summary>
	/// The object is created at the origin with no parent, unlike one built through Obj.
	/// </summary>
	static T Script<T>(string name) where T : Component, new() { return new GameObject(name).AddComponent<T>(); }

	static Camera MainCamera()
	{
		// At z -10 the camera sits in front of everything placed at z 0 or more.
		var o = Obj("Main Camera", 0, 0, null, -10);
		o.tag = "MainCamera";
		return o.AddComponent<Camera>();
	}

	static GameObject Box(GameObject o, float width, float height)
	{
		// The box has zero depth; the collider tests use only x and y.
		o.AddComponent<Collider>().size = new Vector3(width, height, 0);
		return o;
	}

	static GameObject Animated(GameObject o, string clip, float length)
	{
		o.AddComponent<Animation>().AddClip(new AnimationClip { length = length }, clip);
		return o;
	}

	static GameObject Inactive(GameObject o)
	{
		o.SetActive(false);
		return o;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// The parent is set before the local position, so x, y and z are relative to it. For example,
	/// (10, 0) under an object at (100, 50) ends up at world (110, 50).
	/// </summary>
	static GameObject Obj(string name, float x, float y, GameObject parent = null, float z = 0)
	{
		var o = new GameObject(name);
		if (parent) o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}
}
