using System;
using UnityEngine;

/// <summary>
/// A developer's check of the game's balance, run from the town while PrimaryData.ANALYSIS_MODE
/// is set: logs how one enemy grows over a range of levels, by the same growth the battle gives
/// its enemies (PrimaryData.NewEnemyGroup).
/// </summary>
public class StatAnalysis {

	private string enemyName;
	private bool boss;

	public StatAnalysis(string name, bool isBoss) {
		enemyName = name;
		boss = isBoss;
	}

	/// <summary>
	/// One log line per level from fromLevel to toLevel, every step levels.
	/// </summary>
	public void GetEnemyStats(int fromLevel, int toLevel, int step) {
		for (int level = fromLevel; level <= toLevel; level += step) {
			double grow = Math.Pow(1.3, level - 1) * (boss ? 8 : 1);
			double minAttack = 1.5 * Math.Pow(1.25, level - 1) * (boss ? 2 : 1);
			Debug.Log(enemyName + " Lv. " + level + ": HP " + new IdleNumber(8 * grow).StringVersionC()
				+ ", Attack " + new IdleNumber(minAttack).StringVersionC() + "-" + new IdleNumber(minAttack * 1.6).StringVersionC()
				+ ", Agility " + new IdleNumber(4 * Math.Pow(1.2, level - 1)).StringVersionC()
				+ ", Gold " + new IdleNumber(2 * grow).StringVersionC() + ", XP " + new IdleNumber(3 * grow).StringVersionC());
		}
	}
}
