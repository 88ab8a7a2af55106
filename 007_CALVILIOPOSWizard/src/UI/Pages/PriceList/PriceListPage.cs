/*
 * Wizard page where the user chooses whether to create up to four extra price lists and enters
 * their names. ConfigureView binds four text boxes to slots 0 to 3 of WizardState.PriceLists and
 * the checkbox to CreatePriceLists, with the injected validator checking the state. The checkbox
 * also switches the name fields between enabled and disabled. Translate replaces the designer's
 * Spanish texts with localized ones.
 */
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.Configuration;
using Localize = CALVILIO.POS.Common.Localization.Localize;
using CALVILIO.POS.Wizard.Services;

namespace CALVILIO.POS.Wizard.UI.Pages.PriceList
{
    public class PriceListPage : WizardInnerPage, IPriceListPage
    {
        private readonly IWizardStateSpecialPriceListValidator validator; 

        private System.ComponentModel.IContainer components;
        private TextBox txtPriceList3;
        private Label lblPriceList3;
        private TextBox txtPriceList2;
        private Label lblPriceList2;
        private TextBox txtPriceList1;
        private Label lblPriceList1;
        private TextBox txtPriceList0;
        private Label lblPriceList0;
        private CheckBox chkCreateSpecialPriceList;
        private Label lblInfo;

        /// <summary>
        /// Only builds the controls: this constructor sets up no binding, no validator and no
        /// checkbox handling.
        /// </summary>
        public PriceListPage()
        {
            InitializeComponent();
        }

        public PriceListPage(IWizardStateSpecialPriceListValidator validator, IErrorProvider errorProvider)
            : base(errorProvider)
        {
            this.validator = validator;

            InitializeComponent();

            ConfigureView();

            // The checkbox starts unchecked, so assigning false raises no CheckedChanged. The
            // explicit call is therefore what disables the name fields at first.
            chkCreateSpecialPriceList.Checked = false;
            EnablePriceListsEdition();
        }

        public override void Translate()
        {
            Caption = Localize.Text(Res.Cfg.PRICE_LIST_PAGE_CAPTION_LBL);
            Preface = Localize.Text(Res.Cfg.PRICE_LIST_PAGE_PREFACE_LBL);
            lblInfo.Text = Localize.Text(Res.Cfg.PRICE_LIST_PAGE_INFO_LBL);
            // The four labels share one resource text.
            lblPriceList0.Text = Localize.Text(Res.Cfg.PRICE_LIST_PAGE_PRICE_LIST_LBL);
            lblPriceList1.Text = Localize.Text(Res.Cfg.PRICE_LIST_PAGE_PRICE_LIST_LBL);
            lblPriceList2.Text = Localize.Text(Res.Cfg.PRICE_LIST_PAGE_PRICE_LIST_LBL);
            lblPriceList3.Text = Localize.Text(Res.Cfg.PRICE_LIST_PAGE_PRICE_LIST_LBL);
            chkCreateSpecialPriceList.Text = Localize.Text(Res.Cfg.PRICE_LIST_PAGE_CREATE_PRICE_LIST_CHK);
        }

        private void ConfigureView()
        {   
            // Keeps the enabled state of the fields in step with every later change of the
            // checkbox.
            chkCreateSpecialPriceList.CheckedChanged += (_, __) => { EnablePriceListsEdition();  };

            // Property paths are plain strings, so renaming PriceLists or CreatePriceLists in
            // WizardState is not caught by the compiler. The indexed paths address slots 0 to 3 of
            // the list.
            Configure.The<WizardState>(Binder)
                       .And.BindProperty("PriceLists[0]")
                       .To(txtPriceList0)
                       .And.BindProperty("PriceLists[1]")
                       .To(txtPriceList1)
                       .And.BindProperty("PriceLists[2]")
                       .To(txtPriceList2)
                       .And.BindProperty("PriceLists[3]")
                       .To(txtPriceList3)
                       .And.BindProperty("CreatePriceLists")
                       .To(chkCreateSpecialPriceList)
                       .And.ValidateWith(validator);
        }

        private void EnablePriceListsEdition()
        {
            // One chained assignment sets all eight controls to the checkbox state: enabled only
            // while it is checked.
            lblPriceList0.Enabled = lblPriceList1.Enabled = lblPriceList2.Enabled = lblPriceList3.Enabled =
                txtPriceList0.Enabled = txtPriceList1.Enabled = txtPriceList2.Enabled = txtPriceList3.Enabled =
                    chkCreateSpecialPriceList.Checked;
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
            this.txtPriceList3 = new System.Windows.Forms.TextBox();
            this.lblPriceList3 = new System.Windows.Forms.Label();
            this.txtPriceList2 = new System.Windows.Forms.TextBox();
            this.lblPriceList2 = new System.Windows.Forms.Label();
            this.txtPriceList1 = new System.Windows.Forms.TextBox();
            this.lblPriceList1 = new System.Windows.Forms.Label();
            this.txtPriceList0 = new System.Windows.Forms.TextBox();
            this.lblPriceList0 = new System.Windows.Forms.Label();
            this.chkCreateSpecialPriceList = new System.Windows.Forms.CheckBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.txtPriceList3.Location = new System.Drawing.Point(204, 232);
            this.txtPriceList3.Name = "txtPriceList3";
            this.txtPriceList3.Size = new System.Drawing.Size(148, 20);
            this.txtPriceList3.TabIndex = 15;
            this.lblPriceList3.Location = new System.Drawing.Point(96, 236);
            this.lblPriceList3.Name = "lblPriceList3";
            this.lblPriceList3.Size = new System.Drawing.Size(89, 13);
            this.lblPriceList3.TabIndex = 21;
            this.lblPriceList3.Text = "Tarifa:";
            this.lblPriceList3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.txtPriceList2.Location = new System.Drawing.Point(204, 204);
            this.txtPriceList2.Name = "txtPriceList2";
            this.txtPriceList2.Size = new System.Drawing.Size(148, 20);
            this.txtPriceList2.TabIndex = 14;
            this.lblPriceList2.Location = new System.Drawing.Point(96, 208);
            this.lblPriceList2.Name = "lblPriceList2";
            this.lblPriceList2.Size = new System.Drawing.Size(89, 13);
            this.lblPriceList2.TabIndex = 20;
            this.lblPriceList2.Text = "Tarifa:";
            this.lblPriceList2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.txtPriceList1.Location = new System.Drawing.Point(204, 176);
            this.txtPriceList1.Name = "txtPriceList1";
            this.txtPriceList1.Size = new System.Drawing.Size(148, 20);
            this.txtPriceList1.TabIndex = 13;
            this.lblPriceList1.Location = new System.Drawing.Point(96, 180);
            this.lblPriceList1.Name = "lblPriceList1";
            this.lblPriceList1.Size = new System.Drawing.Size(89, 13);
            this.lblPriceList1.TabIndex = 19;
            this.lblPriceList1.Text = "Tarifa:";
            this.lblPriceList1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.txtPriceList0.Location = new System.Drawing.Point(204, 148);
            this.txtPriceList0.Name = "txtPriceList0";
            this.txtPriceList0.Size = new System.Drawing.Size(148, 20);
            this.txtPriceList0.TabIndex = 12;
            this.lblPriceList0.Location = new System.Drawing.Point(96, 152);
            this.lblPriceList0.Name = "lblPriceList0";
            this.lblPriceList0.Size = new System.Drawing.Size(89, 13);
            this.lblPriceList0.TabIndex = 17;
            this.lblPriceList0.Text = "Tarifa:";
            this.lblPriceList0.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.chkCreateSpecialPriceList.AutoSize = true;
            this.chkCreateSpecialPriceList.Location = new System.Drawing.Point(93, 120);
            this.chkCreateSpecialPriceList.Name = "chkCreateSpecialPriceList";
            this.chkCreateSpecialPriceList.Size = new System.Drawing.Size(138, 17);
            this.chkCreateSpecialPriceList.TabIndex = 23;
            this.chkCreateSpecialPriceList.Text = "Crear tarifas adicionales";
            this.chkCreateSpecialPriceList.UseVisualStyleBackColor = true;
            this.lblInfo.Location = new System.Drawing.Point(24, 72);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(444, 44);
            this.lblInfo.TabIndex = 22;
            this.lblInfo.Text = "Además de la tarifa general, puede crear tarifas adicionales para establecer difirentes precios para un mismo producto.";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Caption = "Crear Tarifas Adicionales";
            this.Controls.Add(this.chkCreateSpecialPriceList);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtPriceList3);
            this.Controls.Add(this.lblPriceList3);
            this.Controls.Add(this.txtPriceList2);
            this.Controls.Add(this.lblPriceList2);
            this.Controls.Add(this.txtPriceList1);
            this.Controls.Add(this.lblPriceList1);
            this.Controls.Add(this.txtPriceList0);
            this.Controls.Add(this.lblPriceList0);
            this.Name = "PriceListPage";
            this.Preface = "Introduzca las tarifas adicionales que desea crear en Ágora";
            this.Controls.SetChildIndex(this.lblPriceList0, 0);
            this.Controls.SetChildIndex(this.txtPriceList0, 0);
            this.Controls.SetChildIndex(this.lblPriceList1, 0);
            this.Controls.SetChildIndex(this.txtPriceList1, 0);
            this.Controls.SetChildIndex(this.lblPriceList2, 0);
            this.Controls.SetChildIndex(this.txtPriceList2, 0);
            this.Controls.SetChildIndex(this.lblPriceList3, 0);
            this.Controls.SetChildIndex(this.txtPriceList3, 0);
            this.Controls.SetChildIndex(this.lblInfo, 0);
            this.Controls.SetChildIndex(this.chkCreateSpecialPriceList, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
