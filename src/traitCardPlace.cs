using System;
using UnityEngine;

/// <summary>
/// A place that trait cards are dropped on (posCardPlace, negCardPlace, gemUnlockPlace), with a trigger
/// collider. While a card of the place's own tag lies over it traitCardCorrect is on, while a card of
/// another tag does traitCardIncorrect is on. startMenu takes a drop only while traitCardCorrect is on.
/// </summary>
[Serializable]
public class traitCardPlace : MonoBehaviour
{
	public string cardTag;
	public GameObject traitCardCorrect;
	public GameObject traitCardIncorrect;
	
	public virtual void OnTriggerEnter(Collider other)
	{
		traitCardCorrect.SetActive(other.tag == cardTag);
		traitCardIncorrect.SetActive(other.tag != cardTag);
	}
	
	public virtual void OnTriggerExit(Collider other)
	{
		traitCardCorrect.SetActive(false);
		traitCardIncorrect.SetActive(false);
	}
}
