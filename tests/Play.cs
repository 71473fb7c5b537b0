using System.IO;
using UnityEngine;
using Xunit;

// The stand-ins hold static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Opens a scene as the player does, on a fresh PlayerPrefs file holding the given keys.
static class Play
{
	public static void Open(string scene, params (string key, int value)[] prefs) { Open(scene, false, prefs); }

	public static void Open(string scene, bool debug, params (string key, int value)[] prefs)
	{
		PlayerPrefs.path = Path.GetTempFileName();
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		SoundManager.UnPause();
		AudioListener.volume = 1;
		Scenes.Register(debug);
		Host.log.Clear();
		Host.apps.Clear();
		Application.LoadLevel(scene);
		Host.Step();
	}

	public static void Do(params string[] commands)
	{
		foreach (var command in commands) Commands.Do(command);
	}

	public static GameObject Find(string name) { return Host.Find(name); }
	public static T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }
}
