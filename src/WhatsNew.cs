/*
 * Shows a scrolling update note once, controlled by a static index that the display raises so
 * later unforced calls skip it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhatsNew : MonoBehaviour {
    public static int LastSeenIndex = 36;
    public static void ShowMessage(bool force)
    {
        // Passing force shows the note whatever the index is.
        if (force || LastSeenIndex < 65)
        {
            TextScript.ShowScrollText("What's New?", "v0.6.2\n\n" + 
                "* Draconic Timeline\n" +
                "  - A new timeline is possible for those who have unlocked at least one Dragon.\n\n");
            LastSeenIndex = 65;
        }
    }
    void Start () {}
    void Update () {}
}
