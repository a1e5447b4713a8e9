/*
 * Holds one hero's battle AI settings as numeric option codes and turns them into action chances
 * and target choices. Guests ignore their settings for potions, defending and skills, using fixed
 * or random values instead. AIString and SetFromAIString save and load the settings as a
 * '#'-separated string.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;


// AI SCRIPT FOR HEROES
public class HeroAI {
	public bool isGuest = true; 
	public string Personality;  // ie, Lone Wolf, Supportive, etc
	/// <summary>
	/// Codes are grouped by tens: potion 2 to 4, skill use 12 to 14, skill target 21 to 26, target
	/// priority 31 to 32, defend 41 to 44.
	/// </summary>
	public int potionFrequency;  // selectable options listed with IDs in descending order of chance
	public int skillFrequency;
	public int skillTarget;
	public int targetPriority;
	public int defendFrequency;

	public HeroAI() {  // starting selections are most common
		potionFrequency = 2;
		skillFrequency = 14;
		skillTarget = 22;
		targetPriority = 31;
		defendFrequency = 41;
	}
	
	public float PotionPercent() {
		if (isGuest == true) {
			return 0.4f;
		}
		if (potionFrequency == 2) {
			return 0.25f;
		} else if (potionFrequency == 3) {
			return 0.5f;
		} else if (potionFrequency == 4) {
			return 0.75f;
		} else {
			return 0f;
		}
	}

	/// <summary>
	/// 32 picks the highest-health enemy, 31 the lowest, and any other code picks one at random;
	/// the list must not be empty.
	/// </summary>
	public EnemyScript DefaultTarget(List<EnemyScript> enemies) {
		if (targetPriority == 32) {
			return enemies.OrderByDescending(x => x.currentHealth.toDouble()).First();
		}
		if (targetPriority == 31) {
			return enemies.OrderBy(x => x.currentHealth.toDouble()).First();
		}
		return enemies[PrimaryData.Rand.Next(enemies.Count)]; // random
	}

	public EnemyScript SkillTarget(List<EnemyScript> enemies) {
		if (skillTarget == 22) {
			return enemies.OrderByDescending(x => x.currentHealth.toDouble()).First();
		} 
		if (skillTarget == 21) {
			return enemies.OrderBy(x => x.currentHealth.toDouble()).First();
		}
		return enemies[PrimaryData.Rand.Next(enemies.Count)]; // random
	}

	/// <summary>
	/// Only enemies[0] is checked for boss status: 26 needs a major boss, 25 either kind of boss,
	/// 23 at least two enemies, 24 at least three.
	/// </summary>
	public bool NormalSkillHasTarget(List<EnemyScript> enemies) {
		if (skillTarget == 26 && enemies[0].isMajorBoss == false) {
			return false;
		}
		if (skillTarget == 25 && enemies[0].isMajorBoss == false && enemies[0].isMiniBoss == false) {
			return false;
		}
		if (skillTarget == 23 && enemies.Count < 2) {
			return false;
		}
		if (skillTarget == 24 && enemies.Count < 3) {
			return false;
		}
		return true;
	}

	public float DefendPercent() {
		if (isGuest == true) {
			// Guests get a fresh random chance from 0 up to 0.2 on every call.
			return (float)PrimaryData.Rand.NextDouble() * 0.2f;
		}
		if (defendFrequency == 41) {
			return 0.25f;
		} else if (defendFrequency == 42) {
			return 0.5f;
		} else if (defendFrequency == 43) {
			return 0.75f;
		} else if (defendFrequency == 44) {
			return 0f;
		} else {
			return 0f;
		}
	}

	public float SkillPercent() {
		if (isGuest == true) {
			return 0.5f;
		}
		if (skillFrequency == 14) {
			return 1f;
		} else if (skillFrequency == 12) {
			return 0.18f;
		} else if (skillFrequency == 13) {
			return 0.5f;
		} else {
			return 0f;
		}
	}
	public string AIString() {
		string s = string.Empty;
		s += Personality + "#" + potionFrequency + "#" + skillFrequency + "#" + skillTarget + "#" + targetPriority + "#" + defendFrequency;
		return s;
	}
	/// <summary>
	/// On a parse failure the error is logged; fields parsed before the bad part keep their new
	/// values and later fields keep their old ones.
	/// </summary>
	public void SetFromAIString(string s) {
		try {
			string[] l = s.Split('#');
			Personality = l[0];
			potionFrequency = int.Parse(l[1]);
			skillFrequency = int.Parse(l[2]);
			skillTarget = int.Parse(l[3]);
			targetPriority = int.Parse(l[4]);
			defendFrequency = int.Parse(l[5]);
		} catch (Exception e) {
			Debug.Log("Error parsing AI: " + e);
		}
	}
}
