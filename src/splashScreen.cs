/*
 * Loads the Level scene as soon as this starts.
 */
using System;
using UnityEngine;

[Serializable]
public class splashScreen : MonoBehaviour
{
	public virtual void Start()
	{
		Application.LoadLevel("Level");
	}
}
