/*
 * Three wizard modes; Custom, listed first, is the enum's default value (0).
 */
namespace CALVILIO.POS.Wizard.ViewModel
{
    public enum WizardMode
    {
        Custom,
        Demo,
        Import
    }
}
