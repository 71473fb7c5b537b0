// Stand-in for SoundManager, the music plug-in: it plays nothing, it keeps and prints a paused flag.
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	static bool paused;

	public static bool IsPaused() { return paused; }

	public static void Pause()
	{
		paused = true;
		Debug.Log("music paused");
	}

	public static void UnPause()
	{
		paused = false;
		Debug.Log("music playing");
	}
}
