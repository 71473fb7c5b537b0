/*
 * Frees unused assets and memory, then loads the start menu.
 */
using System;
using UnityEngine;

[Serializable]
public class backToMenuLoader : MonoBehaviour
{
	public virtual void Awake()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
		Application.LoadLevel("gameStartMenu");
	}
}
