/*
 * Presenter for the import database page that adds no members or behavior of its own beyond what
 * it inherits from WizardPagePresenter.
 */
using CALVILIO.POS.Wizard.UI.Common;
using CALVILIO.POS.Wizard.Data;
using CALVILIO.Windows.Forms;
namespace CALVILIO.POS.Wizard.UI.Pages.ImportDB
{
    /// <summary>
    /// Presenter class for the import database page
    /// </summary>
    public class ImportDBPagePresenter : WizardPagePresenter, IImportDBPagePresenter
    {
        #region Public Methods

        /// <summary>
        /// Hands the page and message box provider straight to the base constructor and keeps no
        /// extra state here.
        /// </summary>
        public ImportDBPagePresenter(IImportDBPage page, IMessageBoxProvider messageBox)
            : base(page, messageBox)
        {
        }

        #endregion
    }
}
