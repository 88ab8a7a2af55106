/*
 * Adds nothing to the base presenter; it only passes the user page and message box to it.
 */
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.Wizard.UI.Pages.User {
	public class UserPagePresenter : WizardPagePresenter, IUserPagePresenter{
		public UserPagePresenter(IUserPage page, IMessageBoxProvider messageBox) : base(page, messageBox) {
		}
	}
}
