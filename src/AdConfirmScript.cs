using UnityEngine;

/// <summary>
/// The prompt that offers an ad for a reward (AdConfirmPrefab). Its AdScript carries the reward's
/// source name and object, so "watch" (AdScript.ClickShowAd) grants that reward; "no" closes it.
/// </summary>
public class AdConfirmScript : MonoBehaviour
{
    /// <summary>
    /// Opens the prompt on parent for the reward named source; the reward acts on parent's object.
    /// </summary>
    public static GameObject AddPrefab(string source, Transform parent)
    {
        GameObject prompt = BasicFunctions.MakePrefab("AdConfirmPrefab", parent);
        AdScript ad = prompt.GetComponent<AdScript>();
        ad.sourceName = source;
        ad.sourceObject = parent.gameObject;
        return prompt;
    }

    public void ClickNo()
    {
        Destroy(gameObject);
    }
}
