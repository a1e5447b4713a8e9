/*
 * Builds a confirmation dialog from GemConfirmPrefab under the Canvas and remembers the action
 * name and the GameObject that asked for it. ClickYes matches the action string to a method on a
 * component of that source (StoryScript for Timeline, HatcheryScript for the two pet actions) and
 * then closes. Yes, No and Escape all end in the same destroy, guarded by clicked.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Yes/No dialog before a paid or lasting action. On Yes it hands the action back to the panel
/// that asked for it.
/// </summary>
public class GemConfirmScript : MonoBehaviour
{
    string action;
    GameObject source;
    bool clicked = false;

    public static void ShowConfirm(string action, GameObject source)
    {
        GameObject obj = BasicFunctions.MakePrefab("GemConfirmPrefab", GameObject.Find("Canvas").transform);
        GemConfirmScript sc = obj.transform.GetComponent<GemConfirmScript>();
        sc.action = action;
        sc.source = source;
        string text = string.Empty;
        // An action not listed here gets an empty body, and Yes then only closes the dialog.
        switch (action)
        {
            case "Timeline":
                text = "Spend 5 Gems to refresh the timeline?";
                break;
            case "BreedPet":
                text = "Breed these two monsters?  Both parents will be replaced by a new egg.";
                break;
            case "ReleasePet":
                text = "Release this monster?  It will be gone forever.";
                break;
        }
        obj.transform.Find("Frame/TextBody").GetComponent<Text>().text = text;
    }

    public void ClickYes()
    {
        // clicked blocks a second Yes from running the action again before the object is gone.
        if (clicked) return;
        switch (action)
        {
            case "Timeline":
                source.transform.GetComponent<StoryScript>().TryGem();
                break;
            case "BreedPet":
                source.transform.GetComponent<HatcheryScript>().ConfirmBreed();
                break;
            case "ReleasePet":
                source.transform.GetComponent<HatcheryScript>().ConfirmReleasePet();
                break;
        }
        ClickClose();
    }

    public void ClickClose()
    {
        if (clicked) return;
        clicked = true;
        // Every way of closing clears StoryScript.gemClicked for Timeline, so No and Escape reset
        // it as well as Yes.
        if (action == "Timeline") StoryScript.gemClicked = false;
        Destroy(gameObject);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickClose();
        }
    }
}
