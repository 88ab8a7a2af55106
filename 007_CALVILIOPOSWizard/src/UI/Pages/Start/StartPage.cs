/*
 * Start page where the user picks the wizard language. The list is bound to
 * WizardState.LanguageCode and shows names from the converter. When the user selects a language,
 * the page writes the code to the model, switches the current thread's localizer, retranslates
 * itself and raises LanguageChanged.
 */
using System;
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure.Localization;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.DataBinding;

namespace CALVILIO.POS.Wizard.UI.Pages.Start
{
	public partial class StartPage : WizardOuterPage, IStartPage
	{
    /// <summary>
    /// Initialized with an empty delegate so it can be raised when nothing has subscribed.
    /// </summary>
    public event Action LanguageChanged = delegate { };

		private readonly ILocalizer localizer;
		private readonly ListControlBinder<WizardState> languageBinder;

		public StartPage(ILanguageNameConverter converter, ILocalizerFactory factory, IErrorProvider errorProvider) : base(errorProvider)
		{
			this.localizer = factory.GetCurrentThreadLocalizer();

			InitializeComponent();

			languageBinder = new ListControlBinder<WizardState>(lstLanguages, "LanguageCode", ErrorProvider);
			CALVILIO.Windows.Forms.Configuration.Configure.The(Binder).Add(languageBinder);

			languageBinder.FormatValueWith(x => converter.GetName((string)x));

			this.lstLanguages.SelectedValueChanged += OnSelectedLanguage;
		}

		private void OnSelectedLanguage(object sender, EventArgs eventArgs)
		{
			// The model is updated first, so LanguageCode already holds the new selection when the
			// localizer reads it.
			Binder.UpdateModel();

			this.localizer.SetLanguageCode(Binder.GetModel().LanguageCode);

			Translate();

			LanguageChanged();
		}

		public override void Translate()
		{
			Caption = Localize.Text(Res.Cfg.START_PAGE_CAPTION_LBL);
			Preface = Localize.Text(Res.Cfg.START_PAGE_PREFACE_LBL);
			lblLanguage.Text = Localize.Text(Res.Cfg.START_PAGE_LANGUAGE_LBL);
		}

		public override void BindTo(WizardState state)
		{
			// The handler is detached while the list is refilled and bound, so selection changes
			// made by code neither retranslate the page nor raise LanguageChanged.
			this.lstLanguages.SelectedValueChanged -= OnSelectedLanguage;
			languageBinder.FillWith(state.LanguageCodes);
      
			base.BindTo(state);

			this.lstLanguages.SelectedValueChanged += OnSelectedLanguage;
		}
	}
}
