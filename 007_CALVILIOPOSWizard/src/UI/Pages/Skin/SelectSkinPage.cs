/*
 * Wizard page that lets the user pick a screen skin from a combo box and shows a preview image of
 * it. A list binder ties the combo to WizardState.SelectedSkin and displays each option by its
 * Name. BindTo fills the list from the state's Skins, applies the base binding and then refreshes
 * the preview. Every later change of the selected value refreshes the preview as well.
 */
using System.Windows.Forms;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.Configuration;
using CALVILIO.Windows.Forms.DataBinding;
using Localize = CALVILIO.POS.Common.Localization.Localize;
using Res = CALVILIO.POS.Common.Localization.Res;
using CALVILIO.UI.SkinnableControls;

namespace CALVILIO.POS.Wizard.UI.Pages.Skin
{
    public class SelectSkinPage : WizardInnerPage, ISelectSkinPage
    {
        /// <summary>
        /// Kept as a field so that BindTo can fill it with the skins of the bound state.
        /// </summary>
        private ListControlBinder<WizardState> listBinder; 

        private System.ComponentModel.IContainer components;
        private Label lblInfo;
        private PictureBox pbPreview;
        private ComboBox cmbSkins;
        private Label lblSelectSkin;
        
        public SelectSkinPage()
        {
            InitializeComponent();
        }

        public SelectSkinPage(IErrorProvider errorProvider) : base(errorProvider)
        {
            InitializeComponent();

            ConfigureView();
        }

        private void ConfigureView()
        {
            listBinder = new ListControlBinder<WizardState>(cmbSkins, "SelectedSkin", ErrorProvider);
            listBinder.ShowOptionProperty("Name");
            listBinder.AllowNullValue = false;

            // Keeps the picture box in step with the combo whenever its selected value changes.
            cmbSkins.SelectedValueChanged += (x, y) => UpdatePreview();
            
            Configure.The(Binder).Add(listBinder);
        }

        public override void Translate()
        {
            Caption = Localize.Text(Res.Cfg.SELECT_SKIN_PAGE_CAPTION_LBL);
            Preface = Localize.Text(Res.Cfg.SELECT_SKIN_PAGE_PREFACE_LBL);

            lblInfo.Text = Localize.Text(Res.Cfg.SELECT_SKIN_PAGE_INFO_LBL);
            lblSelectSkin.Text = Localize.Text(Res.Cfg.SELECT_SKIN_PAGE_SELECT_SKIN_LBL);
        }

        /// <summary>
        /// Expects the selected item to be a ListControlItem whose Value is a SkinInfo, as BindTo
        /// fills the list. The image shown is that skin's Preview.
        /// </summary>
        private void UpdatePreview()
        {
            ListControlItem item = cmbSkins.SelectedItem as ListControlItem;
            SkinInfo skinInfo = item.Value as SkinInfo;
            pbPreview.Image = skinInfo.Preview;
        }

        public override void BindTo(WizardState state)
        {
            listBinder.FillWith(state.Skins);
            base.BindTo(state);
            // Run after the base binding so the preview matches the skin selected in the state.
            UpdatePreview();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.pbPreview = new System.Windows.Forms.PictureBox();
            this.cmbSkins = new System.Windows.Forms.ComboBox();
            this.lblSelectSkin = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbPreview)).BeginInit();
            this.SuspendLayout();
            this.lblInfo.Location = new System.Drawing.Point(20, 76);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(156, 76);
            this.lblInfo.TabIndex = 23;
            this.lblInfo.Text = "Los temas de pantalla permiten ajustar el aspecto de Ágora a sus gustos personales o a la decoración de su local.";
            this.pbPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbPreview.Location = new System.Drawing.Point(192, 76);
            this.pbPreview.Name = "pbPreview";
            this.pbPreview.Size = new System.Drawing.Size(288, 216);
            this.pbPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbPreview.TabIndex = 25;
            this.pbPreview.TabStop = false;
            this.cmbSkins.FormattingEnabled = true;
            this.cmbSkins.Location = new System.Drawing.Point(20, 176);
            this.cmbSkins.Name = "cmbSkins";
            this.cmbSkins.Size = new System.Drawing.Size(160, 21);
            this.cmbSkins.TabIndex = 26;
            this.lblSelectSkin.Location = new System.Drawing.Point(20, 160);
            this.lblSelectSkin.Name = "lblSelectSkin";
            this.lblSelectSkin.Size = new System.Drawing.Size(156, 16);
            this.lblSelectSkin.TabIndex = 27;
            this.lblSelectSkin.Text = "Tema seleccionado:";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Caption = "Configurar aspecto gráfico";
            this.Controls.Add(this.lblSelectSkin);
            this.Controls.Add(this.cmbSkins);
            this.Controls.Add(this.pbPreview);
            this.Controls.Add(this.lblInfo);
            this.Name = "SelectSkinPage";
            this.Preface = "Seleccione el aspecto gráfico que prefiera";
            this.Controls.SetChildIndex(this.lblInfo, 0);
            this.Controls.SetChildIndex(this.pbPreview, 0);
            this.Controls.SetChildIndex(this.cmbSkins, 0);
            this.Controls.SetChildIndex(this.lblSelectSkin, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbPreview)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
