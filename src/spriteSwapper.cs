/*
 * Loads the sprite at path plus mySprite when enabled, including in the editor. On disable it
 * clears the renderer's sprite and unloads unused assets.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class spriteSwapper : MonoBehaviour
{
	public string path = "src/GUI/";
	public string mySprite;
	
	public virtual void OnEnable()
	{
		if(mySprite != string.Empty) GetComponent<SpriteRenderer>().sprite = Resources.Load(path+mySprite, typeof(Sprite)) as Sprite;
	}
	
	public virtual void OnDisable()
	{
		GetComponent<SpriteRenderer>().sprite = null; //disable it
		Resources.UnloadUnusedAssets();
	}
}
