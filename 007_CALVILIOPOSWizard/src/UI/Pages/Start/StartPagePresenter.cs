/*
 * Start page presenter: moving next is always allowed and moving back never is.
 */
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.Wizard.UI.Pages.Start
{
	public class StartPagePresenter : WizardPagePresenter, IStartPagePresenter
	{
		public StartPagePresenter(IStartPage page, IMessageBoxProvider messageBox) : base(page, messageBox)
		{
		}

		public override bool CanMoveNext
		{
			get { return true; }
		}

		public override bool CanMoveBack
		{
			get { return false; }
		}
	}
}
