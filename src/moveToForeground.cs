/*
 * Moves this particle system's renderer to the Foreground sorting layer.
 */
using System;
using UnityEngine;

[Serializable]
public class moveToForeground : MonoBehaviour
{
	public virtual void Start()
	{
		particleSystem.renderer.sortingLayerName = "Foreground";
	}
}
