/*
 * Picks the database creator that matches the wizard's result. The state's Mode selects the
 * custom, demo or import creator, resolved from the kernel given to the constructor; any other
 * mode throws ArgumentOutOfRangeException.
 */
using System;
using Castle.Core;
using Castle.MicroKernel;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.Services.Impl
{
    public class WizardDBCreatorFactory : IWizardDBCreatorFactory
    {
        readonly IKernel kernel;

        public WizardDBCreatorFactory(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public IWizardDBCreator Create(WizardState state)
        {
            switch (state.Mode)
            {
                case WizardMode.Custom:
                    return kernel.Resolve<CustomWizardDBCreator>();
                case WizardMode.Demo:
                    return kernel.Resolve<DemoWizardDBCreator>();
                case WizardMode.Import:
                    return kernel.Resolve<ImportWizardDBCreator>();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
