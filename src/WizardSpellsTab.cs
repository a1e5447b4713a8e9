/// <summary>
/// The wizard spells tab's names for the powers; the values are WizardPower's TYPE_ numbers.
/// </summary>
public class WizardSpellsTab
{
    public enum WIZARD_POWERS
    {
        MODVISION = WizardPower.TYPE_TREASURE_HUNT
    }
}
