/*
 * Wizard page shown while the database is created; it localizes its texts and displays progress
 * messages that arrive from worker threads.
 */
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.Wizard.UI.Pages.SaveChanges
{
	public partial class SaveChangesPage : WizardInnerPage, ISaveChangesPage
	{
		public SaveChangesPage()
		{
			InitializeComponent();
		}

		public SaveChangesPage(IErrorProvider errorProvider) : base(errorProvider)
		{
			InitializeComponent();
		}

		public override void Translate()
		{
			Caption = Localize.Text(Res.Cfg.SAVE_CHANGES_PAGE_CAPTION_LBL);
			Preface = Localize.Text(Res.Cfg.SAVE_CHANGES_PAGE_PREFACE_LBL);
			this.lblInfo.Text = Localize.Text(Res.Cfg.SAVE_CHANGES_PAGE_INFO_LBL);
		}

		/// <summary>
		/// Goes through UIThreadChecker.Invoke so the label is set on the UI thread, whichever
		/// thread calls this.
		/// </summary>
		public void ShowStatusFromAnyThread(string status)
		{
      UIThreadChecker.Invoke(() => this.lblStatus.Text = status);
		}
	}
}
