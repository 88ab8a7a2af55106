/*
 * Marker interfaces, one per wizard area, each a WizardState validator with no members of its own,
 * so each validator can be requested by its own type.
 */
using CALVILIO.Common.Validation;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.Services
{
    public interface IWizardStateCompanyValidator : IValidator<WizardState>
    {
    }

    public interface IWizardStateUsersValidator : IValidator<WizardState>
    {
    }

    public interface IWizardStateSpecialPriceListValidator : IValidator<WizardState>
    {
    }

    public interface IWizardStateEmailingValidator : IValidator<WizardState>
    {
    }

    public interface IWizardStateMyAgoraValidator : IValidator<WizardState>
    {
    }

    public interface IWizardImportDBValidator : IValidator<WizardState>
    {
    }
}
