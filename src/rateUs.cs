using System;
using UnityEngine;

/// <summary>
/// Sits beside startMenu, whose gameCenter sends InitRateUs: opens the game's rating page.
/// </summary>
[Serializable]
public class rateUs : MonoBehaviour
{
	public string rateUrl;
	
	public virtual void InitRateUs()
	{
		Application.OpenURL(rateUrl);
	}
}
