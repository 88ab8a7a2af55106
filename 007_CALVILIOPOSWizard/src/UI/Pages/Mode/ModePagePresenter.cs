/*
 * Presenter for the mode page that adds no behaviour of its own and only forwards the page and
 * message box to WizardPagePresenter.
 */
using CALVILIO.POS.ApplicationCore.UI;
using CALVILIO.POS.Wizard.Configurator;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.Wizard.UI.Pages.Mode
{
    public class ModePagePresenter: WizardPagePresenter, IModePagePresenter
    {
        public ModePagePresenter(IModePage page, IMessageBoxProvider messageBox)
			: base(page, messageBox)
		{

		}
    }
}
