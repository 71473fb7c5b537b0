using System;
using UnityEngine;

/// <summary>
/// The card's info panel, kept by AIcard as its cardUI.
/// </summary>
[Serializable]
public class uiCardInfo : MonoBehaviour
{
}
