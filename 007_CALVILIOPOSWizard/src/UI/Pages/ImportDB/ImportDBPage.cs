/*
 * Asks for the existing installation folder whose data will be imported. The text box is bound to
 * WizardState.AgoraMiniFolder and checked by the injected validator. The folder can be typed, with
 * file-system autocomplete, or picked with the browse button, which writes its choice back into
 * the same text box.
 */
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.Services;
using CALVILIO.POS.Wizard.UI.Appearance;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.Configuration;

namespace CALVILIO.POS.Wizard.UI.Pages.ImportDB
{
    public partial class ImportDBPage : WizardInnerPage, IImportDBPage
    {
        private readonly IWizardImportDBValidator validator;

        /// <summary>
        /// ConfigureView must run after InitializeComponent, because it wires events and bindings
        /// onto the designer-created controls.
        /// </summary>
        public ImportDBPage(IErrorProvider errorProvider, IWizardImportDBValidator validator): base(errorProvider)
        {
            this.validator = validator;
            InitializeComponent();
            ConfigureView();
        }

        private void ConfigureView()
        {
            // The browse button's image is read from the skin that is current at construction; a
            // later skin change does not update it.
            Configure.TheScreen()
                .And.On(btnBrowse).Click.Do(ShowFolderDialog)
                .And.The(btnBrowse).HasImage(CALVILIO.UI.SkinnableControls.SkinManager.CurrentSkin.Icons.SearchFile16);

            // The folder is held only in the bound text box, so a path chosen in the dialog flows
            // through the same binding and validation as a typed one.
            Configure.The<WizardState>(Binder)
                     .And.BindProperty(x => x.AgoraMiniFolder).To(txtFolder)
                     .And.ValidateWith(validator);
        }

        public override void Translate()
        {
            Caption = Localize.Text(Res.Cfg.IMPORT_DB_PAGE_CAPTION_LBL);
            Preface = Localize.Text(Res.Cfg.IMPORT_DB_PAGE_PREFACE_LBL);
            lblInfo.Text = Localize.Text(Res.Cfg.IMPORT_DB_PAGE_INFO_LBL);
            lblFolder.Text = Localize.Text(Res.Cfg.IMPORT_DB_PAGE_FOLDER_LBL);
            // The warning title reuses the shared WARNING text rather than a page-specific key.
            lblWarning.Text = Localize.Text(Res.Common.WARNING);
            lblWarningInfo.Text = Localize.Text(Res.Cfg.IMPORT_DB_PAGE_WARNING_INFO_LBL);
        }

        private void ShowFolderDialog()
        {
            // The using block disposes the dialog whether or not the user confirms.
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = Localize.Text(Res.Msg.MSG_SELECT_AGORA_MINI_FOLDER);
                // The button is hidden because the user must point to an installation that already
                // exists, not create a folder.
                dialog.ShowNewFolderButton = false;
                // Starts the dialog at whatever is already typed, so reopening it returns to the
                // last choice.
                dialog.SelectedPath = txtFolder.Text;
                // Cancelling leaves the text box, and so the bound folder, unchanged.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    txtFolder.Text = dialog.SelectedPath;
                }
            }
        }
    }
}
