/*
 * Shows a consumable item's sprite on a button and, when clicked, either uses the item at once or
 * stores it in Battle and switches Battle to wait for a target. SetItem must run before Click.
 */
using UnityEngine;
using UnityEngine.UI;
public class ConsumableItemScript : MonoBehaviour
{
    Item item;
    HeroScript hero;

    public void SetItem(Item i, HeroScript h)
    {
        item = i;
        hero = h;
        transform.GetComponent<Image>().sprite = item.Image();
        transform.GetComponent<Image>().color = item.SpriteColor();
    }

    public void Click()
    {
        // Boost Jewels are refused while the stagnation timeline is active, before any label,
        // owner or Battle state changes.
        if(item.Name().Contains("Boost Jewel") && AlternateTimeline.HasTimeline(AlternateTimeline.TIMELINE_STAGNATION))
        {
            TextScript.ShowTempLabel("Your Jewels do nothing!", 2);
            return;
        }
        if (item.itemRequiresTarget)
        {
            TextScript.ShowTempLabel(item.Name() + ": Select a Target", 1.2f);
        }
        else
        {
            TextScript.ShowTempLabel(item.Name(), 1.2f);
        }
        // The owner is set on both paths, before ProcessConsumable runs or before the later target
        // step.
        item.itemOwner = hero;
        if (item.itemRequiresTarget)
        {
            Battle.consumableItem = item;
            Battle.CurrentState = Battle.WAITING_FOR_CONSUMABLE_TARGET;
        }
        else
        {
            item.ProcessConsumable();
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
