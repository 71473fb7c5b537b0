/*
 * Frees unused assets and memory, then loads the Level scene.
 */
using System;
using UnityEngine;

[Serializable]
public class levelLoader : MonoBehaviour
{
	public virtual void Awake()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
		
		Application.LoadLevel("Level");
	}
}
