/*
 * Spawns short-lived UI effect prefabs from Resources: damage flashes that are tinted, sized and
 * parented to a given transform, and full-screen fades attached to the object named Canvas. Damage
 * flashes scale both animator speed and lifetime by PrimaryData.SpeedMultiplier, so faster play
 * shows them faster and removes them sooner, while the fades use fixed lifetimes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicFunctions : MonoBehaviour {

    public static void ShowDamageAnimation(Transform parent, Color color, int attackAnimationType, Vector2 scale)
    {
        // Type 0 plays the second prefab and type 1 the first; types 2 and 3 map to prefabs 3 and
        // 4, and any other value shows nothing.
        switch (attackAnimationType)
        {
            case 0:
                ShowDamageAnimation2(parent, color, scale);
                break;
            case 1:
                ShowDamageAnimation(parent, color, scale);
                break;
            case 2:
                ShowDamageAnimation3(parent, color, scale);
                break;
            case 3:
                ShowDamageAnimation4(parent, color, scale);
                break;
        }
    }

    public static void ShowDamageAnimation(Transform parent, Color color, Vector2 scale)
    {
        GameObject damageable = (GameObject)Instantiate(Resources.Load("DamagePrefab1"));
        damageable.transform.GetComponent<Image>().color = color;
        damageable.transform.GetComponent<RectTransform>().sizeDelta = scale;
        // Passing false keeps the prefab's local layout relative to the new parent instead of
        // preserving its world position.
        damageable.transform.SetParent(parent,false);
        // With a multiplier of 2, this animator runs at 2.3 and the object is destroyed after 0.6
        // seconds.
        damageable.transform.GetComponent<Animator>().speed = PrimaryData.SpeedMultiplier * 1.15f;
        Destroy(damageable, 1.2f / PrimaryData.SpeedMultiplier);
    }

    public static void ShowDamageAnimation2(Transform parent, Color color, Vector2 scale)
    {
        GameObject damageable = (GameObject)Instantiate(Resources.Load("DamagePrefab2"));
        damageable.transform.GetComponent<Image>().color = color;
        damageable.transform.GetComponent<RectTransform>().sizeDelta = scale;
        damageable.transform.SetParent(parent, false);
        damageable.transform.GetComponent<Animator>().speed = PrimaryData.SpeedMultiplier * 0.85f;
        Destroy(damageable, 0.85f / PrimaryData.SpeedMultiplier);
    }

    public static void ShowDamageAnimation3(Transform parent, Color color, Vector2 scale)
    {
        GameObject damageable = (GameObject)Instantiate(Resources.Load("DamagePrefab3"));
        damageable.transform.GetComponent<Image>().color = color;
        damageable.transform.GetComponent<RectTransform>().sizeDelta = scale;
        damageable.transform.SetParent(parent, false);
        damageable.transform.GetComponent<Animator>().speed = PrimaryData.SpeedMultiplier * 0.85f;
        Destroy(damageable, 0.85f / PrimaryData.SpeedMultiplier);
    }

    public static void ShowDamageAnimation4(Transform parent, Color color, Vector2 scale)
    {
        GameObject damageable = (GameObject)Instantiate(Resources.Load("DamagePrefab4"));
        damageable.transform.GetComponent<Image>().color = color;
        damageable.transform.GetComponent<RectTransform>().sizeDelta = scale;
        damageable.transform.SetParent(parent, false);
        damageable.transform.GetComponent<Animator>().speed = PrimaryData.SpeedMultiplier * 0.85f;
        // This prefab lives 1.9 seconds at normal speed, longer than the 0.85 seconds of prefabs 2
        // and 3.
        Destroy(damageable, 1.9f / PrimaryData.SpeedMultiplier);
    }

    public static void FadeIn()
    {
        GameObject fadeIn = (GameObject)Instantiate(Resources.Load("FadeInPrefab"));
        // Requires an active object named Canvas in the scene; the fade's 0.92 second life ignores
        // the speed multiplier.
        fadeIn.transform.SetParent(GameObject.Find("Canvas").transform, false);
        Destroy(fadeIn, 0.92f);
    }

    public static void FadeOutIn()
    {
        GameObject fadeInOut = (GameObject)Instantiate(Resources.Load("FadeOutInPrefab"));
        fadeInOut.transform.SetParent(GameObject.Find("Canvas").transform, false);
        // The out-and-in fade is removed after a fixed 3 seconds and is likewise unaffected by the
        // speed multiplier.
        Destroy(fadeInOut, 3);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
