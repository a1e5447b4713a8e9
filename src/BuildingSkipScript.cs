using UnityEngine;

/// <summary>
/// Sits on the building animation. The builder counts its timers down at this speed; a tap on the
/// animation speeds it up, and each new animation starts at normal speed.
/// </summary>
public class BuildingSkipScript : MonoBehaviour {

	public static float multiplier = 1f;

	void Start() {
		multiplier = 1f;
	}

	public void ClickSkip() {
		multiplier = 14f;
	}
}
