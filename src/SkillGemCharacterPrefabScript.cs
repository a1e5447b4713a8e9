/*
 * Fills one class's row and lets its two buttons turn the stored active or passive skill name into
 * a Skill Gem item. SetCharacter must run first, since the buttons read the names it keeps.
 * MakeGem needs at least one Ascension Token, then adds the gem to the inventory, and spends the
 * token and saves only after that succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the Dimensional Gate's skill gem panel: a recruited class whose active or passive
/// skill can be made into a Skill Gem for an Ascension Token.
/// </summary>
public class SkillGemCharacterPrefabScript : MonoBehaviour
{
    /// <summary>
    /// Set only by SetCharacter.
    /// </summary>
    string activeSkill;
    string passiveSkill;

    public void SetCharacter(int classNum)
    {
        activeSkill = SkillScript.ClassSkill(classNum, true);
        passiveSkill = SkillScript.ClassSkill(classNum, false);
        transform.Find("Image").GetComponent<Image>().sprite = HeroData.GetSprites(classNum)[(int)Sprites.Icon];
        transform.Find("Text").GetComponent<Text>().text = HeroData.ClassName(classNum);
        transform.Find("ActiveButton/Text").GetComponent<Text>().text = activeSkill;
        transform.Find("PassiveButton/Text").GetComponent<Text>().text = passiveSkill;
    }

    public void ClickActive()
    {
        MakeGem("Active Skill Gem", activeSkill);
    }

    public void ClickPassive()
    {
        MakeGem("Passive Skill Gem", passiveSkill);
    }

    void MakeGem(string gemName, string skillname)
    {
        if (PrimaryData._ascensionTokens < 1)
        {
            TextScript.ShowTempLabel("Not enough Ascension Tokens!", 1.25f);
            return;
        }
        // When AddItem returns false the method stops before the token is taken, so a failed add
        // costs nothing.
        if (!InventoryScript.AddItem(new Item(gemName, string.Empty, skillname, Color.white, Item.SKILL_GEM, 0, 1)))
        {
            return;
        }
        PrimaryData._ascensionTokens -= 1;
        TextScript.ShowTempLabel(gemName + " of " + skillname + " created!", 1.5f);
        TownScript.SetResourceTextGlobal();
        // Saves right after the token is spent, so the file holds the new gem and the reduced
        // token count together.
        new SaveData().Save();
    }
}
