/*
 * Frees unused assets and memory, then loads the scene named in loadScene.
 */
using System;
using UnityEngine;

[Serializable]
public class scenePreLoader : MonoBehaviour
{
	public string loadScene;
	
	public virtual void Awake()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
		
		Application.LoadLevel(loadScene);
	}
}
