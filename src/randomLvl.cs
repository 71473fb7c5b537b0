using System;
using UnityEngine;

/// <summary>
/// The level. Only its count of opponent cards placed in the side slots is part of this code.
/// </summary>
[Serializable]
public class randomLvl : MonoBehaviour
{
	public static int aiCardCount;
}
