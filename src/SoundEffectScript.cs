using UnityEngine;

/// <summary>
/// Plays the game's sounds: one source for short effects and one looping source for the music.
/// It lives on an object kept across scene loads, made on the first sound.
/// </summary>
public class SoundEffectScript : MonoBehaviour {

	private static SoundEffectScript instance;
	private AudioSource effects;
	private AudioSource music;

	private static SoundEffectScript Instance() {
		if (instance == null) {
			GameObject go = new GameObject("SoundEffects");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<SoundEffectScript>();
		}
		return instance;
	}

	void Awake() {
		effects = gameObject.AddComponent<AudioSource>();
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
	}

	private static void PlayEffect(string clipName) {
		Instance().effects.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + clipName));
	}

	/// <summary>
	/// A song already playing goes on from where it is.
	/// </summary>
	public static void PlayMusic(string song) {
		AudioSource m = Instance().music;
		if (m.clip != null && m.clip.name == song && m.isPlaying) {
			return;
		}
		m.clip = Resources.Load<AudioClip>("Music/" + song);
		m.Play();
	}

	public static void PlayOpen() { PlayEffect("Open"); }
	public static void PlayClose() { PlayEffect("Close"); }
	public static void PlayBuild() { PlayEffect("Build"); }
	public static void PlayCoins() { PlayEffect("Coins"); }
	public static void PlayDodge() { PlayEffect("Dodge"); }
	public static void PlayAchievement() { PlayEffect("Achievement"); }
	public static void PlayEnemyKilled() { PlayEffect("EnemyKilled"); }
	public static void PlayBossKilled() { PlayEffect("BossKilled"); }
}
