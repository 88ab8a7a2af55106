/*
 * Common base for wizard pages. It holds the presenter, a screen binder for WizardState and an
 * error provider, and implements IWizardPage by passing state binding and model updates to the
 * binder. Derived pages such as WizardInnerPage override the Caption, Preface and Translate hooks.
 */
using System.Windows.Forms;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.DataBinding;

namespace CALVILIO.POS.Wizard.UI.Pages
{
    public partial class WizardPageBase : UserControl, IWizardPage
    {
        /// <summary>
        /// Not readonly, because the presenter is set after construction through SetPresenter.
        /// </summary>
        private IWizardPagePresenter presenter;
        /// <summary>
        /// Assigned only in the constructor that receives an error provider.
        /// </summary>
        private readonly IScreenBinder<WizardState> binder;
        private readonly IErrorProvider errorProvider;

        public WizardPageBase()
        {
            InitializeComponent();
            errorProvider = new DefaultErrorProvider();
        }

        /// <summary>
        /// The chained this() call runs InitializeComponent and creates a DefaultErrorProvider
        /// first, and the injected provider then replaces it. The binder uses the same injected
        /// provider, so its errors appear through it.
        /// </summary>
        public WizardPageBase(IErrorProvider errorProvider) : this()
        {
            this.errorProvider = errorProvider;
            this.binder = new ScreenBinder<WizardState>(errorProvider);
        }

        protected IWizardPagePresenter Presenter
        {
            get { return presenter; }
        }

        protected IScreenBinder<WizardState> Binder
        {
            get { return binder; }
        }

        protected IErrorProvider ErrorProvider
        {
            get { return errorProvider; }
        }

        #region IWizardPage Members

        public virtual void SetPresenter(IWizardPagePresenter presenter)
        {
            this.presenter = presenter;
        }

        public virtual void BindTo(WizardState state)
        {
            binder.BindTo(state);
        }

        /// <summary>
        /// Returns the binder's UpdateModel result, which lets the caller tell whether the screen
        /// values were accepted into the state.
        /// </summary>
        public virtual bool UpdateWizardState()
        {
            return binder.UpdateModel();
        }

        /// <summary>
        /// Returns the page itself, so a caller holding only IWizardPage can host it as a control.
        /// </summary>
        public UserControl AsUserControl()
        {
            return this;
        }

        #endregion

        /// <summary>
        /// A no-op by default. Pages override it to apply translated texts.
        /// </summary>
        public virtual void Translate() { }

        /// <summary>
        /// The base caption and preface are always empty, and setting them is ignored.
        /// </summary>
        public virtual string Caption { get { return ""; } set { } }

        public virtual string Preface { get { return ""; } set { } }
    }
}
