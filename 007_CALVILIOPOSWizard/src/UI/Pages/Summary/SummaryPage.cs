/*
 * Page that shows a read-only text summary of the wizard state together with a localized warning
 * about data loss.
 */
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.Configuration;

namespace CALVILIO.POS.Wizard.UI.Pages.Summary
{
	public partial class SummaryPage : WizardInnerPage, ISummaryPage
	{
		public SummaryPage()
		{
			InitializeComponent();
		}

		public SummaryPage(IErrorProvider errorProvider) : base(errorProvider)
		{
			InitializeComponent();
			ConfigureView();
		}

		public override void Translate()
		{
			this.Caption = Localize.Text(Res.Cfg.SUMMARY_PAGE_CAPTION_LBL);
			this.Preface = Localize.Text(Res.Cfg.SUMMARY_PAGE_PREFACE_LBL);
			this.lblWarningInfo.Text = Localize.Text(Res.Cfg.SUMMARY_PAGE_WARNING_INFO_LBL);
			lblWarning.Text = Localize.Text(Res.Common.WARNING);
		}

		private void ConfigureView()
		{
			// Registers the summary binder, which writes the generated summary into the rich text
			// box on BindTo; only the error-provider constructor does this.
			Configure.The(this.Binder).And.Add(new WizardStateSummaryBinder(rtbSummary));
		}
	}
}
