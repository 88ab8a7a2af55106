/*
 * Summary page presenter, with only the base presenter behaviour.
 */
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.Wizard.UI.Pages.Summary
{
	public class SummaryPagePresenter : WizardPagePresenter, ISummaryPagePresenter
	{
		public SummaryPagePresenter(ISummaryPage page, IMessageBoxProvider messageBox) : base(page, messageBox)
		{}
	}
}
