/*
 * Last wizard page; its title and intro text depend on whether the wizard run was cancelled or
 * finished.
 */
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure;
using CALVILIO.POS.Wizard.UI.Appearance;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.UI.SkinnableControls;

namespace CALVILIO.POS.Wizard.UI.Pages.End
{
    public partial class EndPage : WizardOuterPage, IEndPage
    {
        public EndPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Base BindTo is not called, so this page only reads IsCancelled. It binds no fields and
        /// attaches no validation.
        /// </summary>
        public override void BindTo(WizardState state)
        {
            // For example, IsCancelled true picks the interrupted caption and preface, and false
            // picks the completed ones.
            Caption = (state.IsCancelled)
                ? Localize.Text(Res.Cfg.END_PAGE_CAPTION_INTERRUPTED_LBL)
                : Localize.Text(Res.Cfg.END_PAGE_CAPTION_COMPLETED_LBL);
            
            Preface = (state.IsCancelled)
                ? Localize.Text(Res.Cfg.END_PAGE_PREFACE_INTERRUPTED_LBL)
                : Localize.Text(Res.Cfg.END_PAGE_PREFACE_COMPLETED_LBL);
        }

    }
}
