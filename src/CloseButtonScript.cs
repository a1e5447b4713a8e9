using UnityEngine;

/// <summary>
/// The close button of a town panel: plays the close sound and animation, frees the town for the
/// next click and removes the panel it sits on once the animation has run.
/// </summary>
public class CloseButtonScript : MonoBehaviour {

	private bool clicked = false;

	public void ClickClose() {
		if (clicked) {
			return;
		}
		clicked = true;
		SoundEffectScript.PlayClose();
		TownScript.objectClicked = false;
		gameObject.transform.GetComponent<Animator>().SetTrigger("Close");
		Destroy(gameObject, 1f);
	}
}
