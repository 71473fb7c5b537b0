// Stand-in for Everyplay, the gameplay-recording SDK: it records nothing, it keeps and prints the
// recording state and its length cap.
using UnityEngine;

public class Everyplay : MonoBehaviour
{
	static bool recording;
	static int maxMinutes;

	public static bool IsSupported() { return true; }
	public static bool IsRecording() { return recording; }

	public static void StartRecording()
	{
		recording = true;
		Debug.Log("Everyplay: recording, at most " + maxMinutes + " min");
	}

	public static void StopRecording()
	{
		recording = false;
		Debug.Log("Everyplay: stopped");
	}

	public static void FaceCamStopSession() { Debug.Log("Everyplay: face cam stopped"); }
	public static void SetMaxRecordingMinutesLength(int minutes) { maxMinutes = minutes; }
}
