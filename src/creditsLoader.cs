/*
 * Prepares the credits run. It copies the saved level, health, mana and each durability value into
 * a matching Holder key. It then overwrites the live keys with fixed values and loads the Level
 * scene as level 22 with isCredits set.
 */
using System;
using UnityEngine;

[Serializable]
public class creditsLoader : MonoBehaviour
{
	public virtual void Awake()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
		
		if(PlayerPrefs.HasKey("currentLevel")){ 
			// Only a level below 22 is stored, so starting credits from level 22 keeps the level
			// saved before it.
			if(PlayerPrefs.GetInt("currentLevel") < 22){
				PlayerPrefs.SetInt("currentLevelHolder", PlayerPrefs.GetInt("currentLevel"));
			}
		}
		
		if(PlayerPrefs.HasKey("health")){
			PlayerPrefs.SetInt("healthHolder", PlayerPrefs.GetInt("health"));
		}else{
			PlayerPrefs.SetInt("healthHolder", 0);
		}
		// Live values are reset whether or not a saved value existed, so the credits level starts
		// with 25 health, 25 mana and every durability at 100.
		PlayerPrefs.SetInt("health", 25);
		
		if(PlayerPrefs.HasKey("mana")){
			PlayerPrefs.SetInt("manaHolder", PlayerPrefs.GetInt("mana"));
		}else{
			PlayerPrefs.SetInt("manaHolder", 0);
		}
		PlayerPrefs.SetInt("mana", 25);
		
		
		if(PlayerPrefs.HasKey("belt_durability")){
			PlayerPrefs.SetInt("belt_durabilityHolder", PlayerPrefs.GetInt("belt_durability"));
		}else{
			// A missing durability key is held as 100, unlike health and mana, which fall back to
			// 0.
			PlayerPrefs.SetInt("belt_durabilityHolder", 100);
		}
		PlayerPrefs.SetInt("belt_durability", 100);
		
		if(PlayerPrefs.HasKey("chest_durability")){
			PlayerPrefs.SetInt("chest_durabilityHolder", PlayerPrefs.GetInt("chest_durability"));
		}else{
			PlayerPrefs.SetInt("chest_durabilityHolder", 100);
		}
		PlayerPrefs.SetInt("chest_durability", 100);
		
		if(PlayerPrefs.HasKey("hands_durability")){
			PlayerPrefs.SetInt("hands_durabilityHolder", PlayerPrefs.GetInt("hands_durability"));
		}else{
			PlayerPrefs.SetInt("hands_durabilityHolder", 100);
		}
		PlayerPrefs.SetInt("hands_durability", 100);
		
		if(PlayerPrefs.HasKey("head_durability")){
			PlayerPrefs.SetInt("head_durabilityHolder", PlayerPrefs.GetInt("head_durability"));
		}else{
			PlayerPrefs.SetInt("head_durabilityHolder", 100);
		}
		PlayerPrefs.SetInt("head_durability", 100);
		
		if(PlayerPrefs.HasKey("feet_durability")){
			PlayerPrefs.SetInt("feet_durabilityHolder", PlayerPrefs.GetInt("feet_durability"));
		}else{
			PlayerPrefs.SetInt("feet_durabilityHolder", 100);
		}
		PlayerPrefs.SetInt("feet_durability", 100);
		
		if(PlayerPrefs.HasKey("pants_durability")){
			PlayerPrefs.SetInt("pants_durabilityHolder", PlayerPrefs.GetInt("pants_durability"));
		}else{
			PlayerPrefs.SetInt("pants_durabilityHolder", 100);
		}
		PlayerPrefs.SetInt("pants_durability", 100);
		
		if(PlayerPrefs.HasKey("weapon_durability")){
			PlayerPrefs.SetInt("weapon_durabilityHolder", PlayerPrefs.GetInt("weapon_durability"));
		}else{
			PlayerPrefs.SetInt("weapon_durabilityHolder", 100);
		}
		PlayerPrefs.SetInt("weapon_durability", 100);
		
		if(PlayerPrefs.HasKey("skill1_durability")){
			PlayerPrefs.SetInt("skill1_durabilityHolder", PlayerPrefs.GetInt("skill1_durability"));
		}else{
			PlayerPrefs.SetInt("skill1_durabilityHolder", 100);
		}
		PlayerPrefs.SetInt("skill1_durability", 100);
		
		if(PlayerPrefs.HasKey("skill2_durability")){
			PlayerPrefs.SetInt("skill2_durabilityHolder", PlayerPrefs.GetInt("skill2_durability"));
		}else{
			PlayerPrefs.SetInt("skill2_durabilityHolder", 100);
		}
		PlayerPrefs.SetInt("skill2_durability", 100);
		
		if(PlayerPrefs.HasKey("skill3_durability")){
			PlayerPrefs.SetInt("skill3_durabilityHolder", PlayerPrefs.GetInt("skill3_durability"));
		}else{
			PlayerPrefs.SetInt("skill3_durabilityHolder", 100);
		}
		PlayerPrefs.SetInt("skill3_durability", 100);
		
		PlayerPrefs.SetInt("isCredits", 1);
		
		// This is set after the copy above, so currentLevelHolder keeps the level from before the
		// credits.
		PlayerPrefs.SetInt("currentLevel", 22);
		Application.LoadLevel("Level");
		
	}
}
