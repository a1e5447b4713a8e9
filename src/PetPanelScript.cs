/*
 * Shows one pet's details in a panel and closes that panel with an animation. SetData finds each
 * child UI element by its path under the panel and fills it in. A pet below level 1 is shown as an
 * egg with placeholder text, and any other pet gets its real name, stats and traits. Trait rows
 * two and three are switched on only when the pet has that trait. ClickClose plays a sound, fires
 * the Animator's Close trigger and destroys the panel a second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetPanelScript : MonoBehaviour
{
    private bool clicked = false;
    /// <summary>
    /// Pet passed to the latest SetData call; the fields below read from it.
    /// </summary>
    private Pet pet;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
            
    }

    /// <summary>
    /// Every text field is overwritten on each call, but trait rows two and three are only ever
    /// activated here, never deactivated.
    /// </summary>
    public void SetData(Pet p) {
        this.pet = p;
        // The sprite is set before the level check, so eggs and hatched pets both show the image
        // returned by pet.image().
        transform.Find("Frame/Sprite/Frame1").GetComponent<Image>().sprite = pet.image();
        // A level below 1 marks an unhatched egg: level 0 takes this branch and level 1 takes the
        // other.
        if (p.Level < 1) {
            transform.Find("Frame/txtCharacterName").GetComponent<Text>().text = "An Egg";
            // Remaining seconds are divided by the incubation bonus, so 600 seconds left with a
            // bonus of 2 is formatted as 300 seconds.
            transform.Find("Frame/txtXP").GetComponent<Text>().text = "Time to Hatch: " + IdleNumber.FormatTime(pet.secondsToNextLevel / HatcheryScript.incubationBonus);
            transform.Find("Frame/StatPanel/txtType").GetComponent<Text>().text = "Type: ???";
            transform.Find("Frame/StatPanel/txtLevel").GetComponent<Text>().text = "Lvl: 0";
            transform.Find("Frame/StatPanel/txtAptitude").GetComponent<Text>().text = "Aptitidue: ???.?";
            transform.Find("Frame/StatPanel/txtGeneration").GetComponent<Text>().text = "Generation: I";
            transform.Find("Frame/StatPanel/txtGender").GetComponent<Text>().text = "Gender: ?";
            transform.Find("Frame/TraitPanel/txtTraitOne").GetComponent<Text>().text = "???";
            transform.Find("Frame/TraitPanel/txtTraitOneDescription").GetComponent<Text>().text = "???";
            transform.Find("Frame/TraitPanel/txtTraitOneStar/Text").GetComponent<Text>().text = "?";
            // An empty trait string means the pet has no such trait, so the row is left in the
            // state the prefab set up.
            if (pet.traitB != string.Empty) {
                transform.Find("Frame/TraitPanel/txtTraitOne (1)").gameObject.SetActive(true);
                transform.Find("Frame/TraitPanel/txtTraitOneDescription (1)").gameObject.SetActive(true);
                transform.Find("Frame/TraitPanel/txtTraitOneStar (1)/Text").gameObject.SetActive(true);
                transform.Find("Frame/TraitPanel/txtTraitOne (1)").GetComponent<Text>().text = "???";
                transform.Find("Frame/TraitPanel/txtTraitOneDescription (1)").GetComponent<Text>().text = "???";
                transform.Find("Frame/TraitPanel/txtTraitOneStar (1)/Text").GetComponent<Text>().text = "?";
            }
            if (pet.traitC != string.Empty) {
                transform.Find("Frame/TraitPanel/txtTraitOne (2)").gameObject.SetActive(true);
                transform.Find("Frame/TraitPanel/txtTraitOneDescription (2)").gameObject.SetActive(true);
                transform.Find("Frame/TraitPanel/txtTraitOneStar (2)/Text").gameObject.SetActive(true);
                transform.Find("Frame/TraitPanel/txtTraitOne (2)").GetComponent<Text>().text = "???";
                transform.Find("Frame/TraitPanel/txtTraitOneDescription (2)").GetComponent<Text>().text = "???";
                transform.Find("Frame/TraitPanel/txtTraitOneStar (2)/Text").GetComponent<Text>().text = "?";
            }

        } else {
            transform.Find("Frame/txtCharacterName").GetComponent<Text>().text = pet.Name;
            // This works like the egg timer but divides by the training bonus instead: 600 seconds
            // with a bonus of 3 is formatted as 200 seconds.
            transform.Find("Frame/txtXP").GetComponent<Text>().text = "Time to LVL Up: " + IdleNumber.FormatTime(pet.secondsToNextLevel / HatcheryScript.trainBonus);
            transform.Find("Frame/StatPanel/txtType").GetComponent<Text>().text = "Type: " + p.PetType;
            transform.Find("Frame/StatPanel/txtLevel").GetComponent<Text>().text = "Lvl: " + p.Level.ToString();
            transform.Find("Frame/StatPanel/txtAptitude").GetComponent<Text>().text = "Aptitude: " + p.Aptitude.ToString();
            // The generation is converted by HeroData.intToRoman, matching the fixed "I" that the
            // egg branch writes.
            transform.Find("Frame/StatPanel/txtGeneration").GetComponent<Text>().text = "Generation: " + HeroData.intToRoman(p.generation);
            transform.Find("Frame/StatPanel/txtGender").GetComponent<Text>().text = "Gender: " + p.Gender;
            transform.Find("Frame/TraitPanel/txtTraitOne").GetComponent<Text>().text = p.traitA;
            // The description is built from both the trait name and its rank, so a rank change
            // alone changes this text.
            transform.Find("Frame/TraitPanel/txtTraitOneDescription").GetComponent<Text>().text = p.TraitDescription(p.traitA, p.traitRankA);
            transform.Find("Frame/TraitPanel/TraitOneStar/Text").GetComponent<Text>().text = HeroData.intToRoman(p.traitRankA);
            // This is the same presence test as in the egg branch, but here the row is filled with
            // the real trait B data.
            if (pet.traitB != string.Empty) {
                transform.Find("Frame/TraitPanel/txtTraitOne (1)").gameObject.SetActive(true);
                transform.Find("Frame/TraitPanel/txtTraitOneDescription (1)").gameObject.SetActive(true);
                transform.Find("Frame/TraitPanel/TraitOneStar (1)").gameObject.SetActive(true);
                transform.Find("Frame/TraitPanel/txtTraitOne (1)").GetComponent<Text>().text = p.traitB;
                transform.Find("Frame/TraitPanel/txtTraitOneDescription (1)").GetComponent<Text>().text = p.TraitDescription(p.traitB, p.traitRankB);
                transform.Find("Frame/TraitPanel/TraitOneStar (1)/Text").GetComponent<Text>().text = HeroData.intToRoman(p.traitRankB);
            }
            if (pet.traitC != string.Empty) {
                transform.Find("Frame/TraitPanel/txtTraitOne (2)").gameObject.SetActive(true);
                transform.Find("Frame/TraitPanel/txtTraitOneDescription (2)").gameObject.SetActive(true);
                transform.Find("Frame/TraitPanel/TraitOneStar (2)").gameObject.SetActive(true);
               transform.Find("Frame/TraitPanel/txtTraitOne (2)").GetComponent<Text>().text = p.traitC;
                transform.Find("Frame/TraitPanel/txtTraitOneDescription (2)").GetComponent<Text>().text = p.TraitDescription(p.traitC, p.traitRankC);
                transform.Find("Frame/TraitPanel/TraitOneStar (2)/Text").GetComponent<Text>().text = HeroData.intToRoman(p.traitRankC);
            }
        }
    }
    public void ClickHelp() {

    }
      public void ClickClose() {
        clicked = true;
        SoundEffectScript.PlayClose();
        // This needs an Animator on the panel's own object; without one, GetComponent returns null
        // and the SetTrigger call throws.
        gameObject.transform.GetComponent<Animator>().SetTrigger("Close");
        // The one-second delay gives the Close animation time to play before the object is
        // removed.
        Destroy(gameObject, 1.0f);
    }
}
