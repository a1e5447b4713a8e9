using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// UI button handlers for links, quitting, closing panels and accepting terms, plus a
/// prefab-spawning helper.
/// </summary>
public class BasicFunctions : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowLink(string url)
    {
        Application.OpenURL(url);
    }

    public void CloseApplication()
    {
        Application.Quit();
    }

    public void CloseMe()
    {
        Destroy(gameObject);
    }

    public void AgreeToTerms()
    {
        // Expects a child named "Toggle" that has a Toggle component. If the box is unticked, the
        // terms stay unaccepted and the panel stays open.
        if (!transform.Find("Toggle").GetComponent<Toggle>().isOn)
        {
            TextScript.ShowTempLabel("Please check 'I Agree!' before playing!", 3f);
            return;
        }

        PrimaryData.TermsAgreed = true;
        CloseMe();
    }

    /// <summary>
    /// Instantiates the prefab with the given name, parents it to the given transform, and returns the instantiated object.
    /// </summary>
    public static GameObject MakePrefab(string prefabName, Transform parentT)
    {
        var go = (GameObject)Instantiate(Resources.Load(prefabName));
        // Passing false to SetParent keeps the prefab's local layout instead of its world
        // position, which is what UI children need.
        go.transform.SetParent(parentT, false);
        return go;
    }
}
