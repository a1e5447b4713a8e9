/// <summary>
/// Wizard powers by their effect; the values are WizardPower's TYPE_ numbers.
/// </summary>
public enum WIZARD_POWERS
{
    BERSERKER_RAGE = WizardPower.TYPE_BOLSTER
}
