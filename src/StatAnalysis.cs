using UnityEngine;

/// <summary>
/// A developer's check of the game's balance, run from the town while PrimaryData.ANALYSIS_MODE
/// is set: logs how one enemy grows over a range of levels, by the same growth the battle gives
/// its enemies (PrimaryData.EnemyStats).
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
			var stats = PrimaryData.EnemyStats(level, 1, boss, false);
			Debug.Log(enemyName + " Lv. " + level + ": HP " + new IdleNumber(stats.health).StringVersionC()
				+ ", Attack " + new IdleNumber(stats.minAttack).StringVersionC() + "-" + new IdleNumber(stats.maxAttack).StringVersionC()
				+ ", Agility " + new IdleNumber(stats.agility).StringVersionC()
				+ ", Gold " + new IdleNumber(stats.gold).StringVersionC() + ", XP " + new IdleNumber(stats.xp).StringVersionC());
		}
	}
}
