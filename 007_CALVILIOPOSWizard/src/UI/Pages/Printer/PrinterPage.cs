/*
 * Wizard page for choosing the ticket printer and the print template type, and for printing a test
 * ticket. Two list binders tie the combo boxes to WizardState.SelectedPrinter and
 * SelectedPrinterType. BindTo fills them with the state's Printers and ExistingPrinterTypes before
 * the base binding runs. The test button first pushes the control values into the model, then
 * hands the printer, type and language code to the page's presenter.
 */
using System;
using System.Windows.Forms;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.Configuration;
using CALVILIO.Windows.Forms.DataBinding;
using Localize = CALVILIO.POS.Common.Localization.Localize;
using Res = CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Common.Printing;

namespace CALVILIO.POS.Wizard.UI.Pages.Printer
{
    public class PrinterPage : WizardInnerPage , IPrinterPage
    {
        /// <summary>
        /// Kept as fields so that BindTo can refill the options each time a state is bound.
        /// </summary>
        private ListControlBinder<WizardState> printerBinder;
        private ListControlBinder<WizardState> printTypeBinder;

        private System.ComponentModel.IContainer components;
        private Label lblInfo;
        private ComboBox cmbPrinters;
        private Label lblPrinter;
        private Button btnTestPrinter;
        private Label lblType;
        private ComboBox cmbPrintTemplateType;

        public PrinterPage()
        {
            InitializeComponent();
        }

        public PrinterPage(IErrorProvider errorProvider) : base(errorProvider)
        {
            InitializeComponent();

            ConfigureView();
        }

        private void ConfigureView()
        {
            printerBinder = new ListControlBinder<WizardState>(cmbPrinters, "SelectedPrinter", ErrorProvider);
            printTypeBinder = new ListControlBinder<WizardState>(cmbPrintTemplateType, "SelectedPrinterType", ErrorProvider);
            Configure.TheScreen().On(btnTestPrinter).Click.Do(PrintTest);
            Configure.The(Binder).Add(printerBinder).Add(printTypeBinder);
            printerBinder.AllowNullValue = false;
            printTypeBinder.AllowNullValue = false;
            // Template types are enum values, so the combo shows each value's description instead
            // of its identifier.
            printTypeBinder.FormatValueWith(x => ((Enum)x).GetDescription());
        }

        public override void Translate()
        {
            Caption = Localize.Text(Res.Cfg.PRINTER_PAGE_CAPTION_LBL);
            Preface = Localize.Text(Res.Cfg.PRINTER_PAGE_PREFACE_LBL);
            lblInfo.Text = Localize.Text(Res.Cfg.PRINTER_PAGE_INFO_LBL);
            lblPrinter.Text = Localize.Text(Res.Cfg.PRINTER_PAGE_PRINTER_LBL);
            lblType.Text = Localize.Text(Res.Cfg.PRINTER_PAGE_TYPE_LBL);
            btnTestPrinter.Text = Localize.Text(Res.Cfg.PRINTER_PAGE_TEST_PRINTER_BTN);
            
        }

        public override void BindTo(WizardState state)
        {
            // The options are loaded first, and only then does the base binding run, with the
            // lists already filled.
            printerBinder.FillWith(state.Printers);
            printTypeBinder.FillWith(state.ExistingPrinterTypes);
            base.BindTo(state);
        }

        private void PrintTest()
        {
            // Updating the model first means a selection not yet written back is still used for
            // the test. The cast expects the presenter to be a PrinterPagePresenter; any other
            // presenter type throws InvalidCastException.
            Binder.UpdateModel();
            ((PrinterPagePresenter) Presenter).PrintTest(Binder.GetModel().SelectedPrinter, Binder.GetModel().SelectedPrinterType, Binder.GetModel().LanguageCode);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterPage));
            this.lblInfo = new System.Windows.Forms.Label();
            this.cmbPrinters = new System.Windows.Forms.ComboBox();
            this.lblPrinter = new System.Windows.Forms.Label();
            this.btnTestPrinter = new System.Windows.Forms.Button();
            this.lblType = new System.Windows.Forms.Label();
            this.cmbPrintTemplateType = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            this.lblInfo.Location = new System.Drawing.Point(20, 76);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(444, 44);
            this.lblInfo.TabIndex = 4;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            this.cmbPrinters.FormattingEnabled = true;
            this.cmbPrinters.Location = new System.Drawing.Point(178, 145);
            this.cmbPrinters.Name = "cmbPrinters";
            this.cmbPrinters.Size = new System.Drawing.Size(201, 21);
            this.cmbPrinters.TabIndex = 5;
            this.lblPrinter.Location = new System.Drawing.Point(20, 148);
            this.lblPrinter.Name = "lblPrinter";
            this.lblPrinter.Size = new System.Drawing.Size(152, 13);
            this.lblPrinter.TabIndex = 6;
            this.lblPrinter.Text = "Impresora:";
            this.lblPrinter.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.btnTestPrinter.Location = new System.Drawing.Point(236, 208);
            this.btnTestPrinter.Name = "btnTestPrinter";
            this.btnTestPrinter.Size = new System.Drawing.Size(75, 23);
            this.btnTestPrinter.TabIndex = 7;
            this.btnTestPrinter.Text = "Probar";
            this.btnTestPrinter.UseVisualStyleBackColor = true;
            this.lblType.Location = new System.Drawing.Point(20, 180);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(152, 13);
            this.lblType.TabIndex = 8;
            this.lblType.Text = "Tipo:";
            this.lblType.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.cmbPrintTemplateType.FormattingEnabled = true;
            this.cmbPrintTemplateType.Location = new System.Drawing.Point(179, 176);
            this.cmbPrintTemplateType.Name = "cmbPrintTemplateType";
            this.cmbPrintTemplateType.Size = new System.Drawing.Size(200, 21);
            this.cmbPrintTemplateType.TabIndex = 9;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Caption = "Seleccionar Impresora de Tickets";
            this.Controls.Add(this.cmbPrintTemplateType);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.btnTestPrinter);
            this.Controls.Add(this.lblPrinter);
            this.Controls.Add(this.cmbPrinters);
            this.Controls.Add(this.lblInfo);
            this.Name = "PrinterPage";
            this.Preface = "Seleccione la impresora que va a utilizar para imprimir los tickets";
            this.Controls.SetChildIndex(this.lblInfo, 0);
            this.Controls.SetChildIndex(this.cmbPrinters, 0);
            this.Controls.SetChildIndex(this.lblPrinter, 0);
            this.Controls.SetChildIndex(this.btnTestPrinter, 0);
            this.Controls.SetChildIndex(this.lblType, 0);
            this.Controls.SetChildIndex(this.cmbPrintTemplateType, 0);
            this.ResumeLayout(false);
        }
    }
}
