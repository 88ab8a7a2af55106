/*
 * Page that lets the user switch the stock module on or off. It binds the checkbox to
 * WizardState.EnableStockModule and localizes its texts.
 */
using System.Linq.Expressions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.Configuration;

namespace CALVILIO.POS.Wizard.UI.Pages.StockControl
{
	public partial class ActivateStockControlPage : WizardInnerPage, IActivateStockControlPage
	{
		/// <summary>
		/// Only the constructor that takes an error provider calls ConfigureView, so a page built
		/// with this one has no checkbox binding.
		/// </summary>
		public ActivateStockControlPage()
		{
			InitializeComponent();
		}

		public ActivateStockControlPage(IErrorProvider errorProvider) : base(errorProvider)
		{
			InitializeComponent();
			ConfigureView();
		}

		private void ConfigureView()
		{
			Configure
				.The(this.Binder)
					.And
						.BindProperty(x => x.EnableStockModule)
						.To(this.chkEnableStockModule);
		}

		public override void Translate()
		{
			Caption = Localize.Text(Res.Cfg.ACTIVATE_STOCK_PAGE_CAPTION_LBL);
			Preface = Localize.Text(Res.Cfg.ACTIVATE_STOCK_PAGE_PREFACE_LBL);
			lblInfo.Text = Localize.Text(Res.Cfg.ACTIVATE_STOCK_PAGE_INFO_LBL);
			chkEnableStockModule.Text = Localize.Text(Res.Cfg.ACTIVATE_STOCK_PAGE_ENABLE_MODULE_CHK);
		}
	}
}
