// Stand-in for 2D Toolkit (tk2d): a camera whose ScreenCamera is the Camera on its object, and a sprite
// that keeps the names of its sprite collection and the id of the one it shows.
using System;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public Camera ScreenCamera { get { return GetComponent<Camera>(); } }
}

public class tk2dSprite : MonoBehaviour
{
	public string[] collection = new string[0];
	public int spriteId;

	public int GetSpriteIdByName(string name) { return Array.IndexOf(collection, name); }
	public void SetSprite(string spriteName) { spriteId = GetSpriteIdByName(spriteName); }
}
