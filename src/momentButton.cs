/*
 * When the button's animation finishes, hides the button, shows optionsBtn, and restarts Everyplay
 * recording with a one-minute maximum length.
 */
using System;
using UnityEngine;

[Serializable]
public class momentButton : MonoBehaviour
{
	private bool isDone;
	public GameObject optionsBtn;
	public virtual void Update()
	{
		if(gameObject.activeSelf) //only run if button was clicked
		{
			if(!animation.isPlaying && !isDone)
			{
				isDone = true;
				
				optionsBtn.SetActive(true);
				gameObject.SetActive(false);
				
				isDone = false;
				
				Everyplay.StopRecording();
				Everyplay.SetMaxRecordingMinutesLength(1);
				Everyplay.StartRecording();
			}
		}
	}
}
