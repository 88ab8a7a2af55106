/*
 * Base page for the first and last wizard screens: a skinned left-hand background image, with
 * Caption and Preface shown in two large labels.
 */
using System.Windows.Forms;
using CALVILIO.UI.SkinnableControls;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.Configuration;

namespace CALVILIO.POS.Wizard.UI.Pages
{
    public partial class WizardOuterPage : WizardPageBase
    {
        public WizardOuterPage()
        {
            InitializeComponent();
            // Set after InitializeComponent and taken from the skin that is current at
            // construction.
            BackgroundImage = SkinManager.CurrentSkin.Icons.WizardLeft;
        }

        public WizardOuterPage(IErrorProvider errorProvider): base(errorProvider)
        {
            InitializeComponent();
            BackgroundImage = SkinManager.CurrentSkin.Icons.WizardLeft;
        }

        /// <summary>
        /// No separate field backs this: it reads and writes the label text directly, so the getter
        /// returns whatever the label currently shows.
        /// </summary>
        public override string Caption
        {
            get { return lblCaption.Text; }
            set { lblCaption.Text = value; }
        }

        public override string Preface
        {
            get { return lblPreface.Text; }
            set { lblPreface.Text = value; }
        }
    }
}
