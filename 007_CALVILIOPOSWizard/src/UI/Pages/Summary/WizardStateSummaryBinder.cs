/*
 * One-way binder that renders a WizardState as summary text in a rich text box. It never writes
 * back to the model and never reports itself dirty.
 */
using System.Windows.Forms;
using CALVILIO.Common.Validation;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms.DataBinding;

namespace CALVILIO.POS.Wizard.UI.Pages.Summary
{
	public class WizardStateSummaryBinder : IControlBinder<WizardState>
	{
		private readonly RichTextBox richTextBox;
		/// <summary>
		/// Kept so that ReBind can regenerate the text from the last bound state.
		/// </summary>
		private WizardState state;
		private readonly WizardStateSummaryGenerator summaryGenerator;

		public WizardStateSummaryBinder(RichTextBox richTextBox)
		{
			this.richTextBox = richTextBox;
			this.summaryGenerator = new WizardStateSummaryGenerator();
		}

		public void BindTo(WizardState model)
		{
			state = model;
			richTextBox.Text = summaryGenerator.GenerateSummary(state);
		}

		public Control Control
		{
			get { return richTextBox; }
		}

		public string PropertyPath
		{
			// Empty because the binder reads the whole state rather than a single property.
			get { return ""; }
		}

		public bool UpdateModel()
		{
			//No hay nada que escribir, la información ya está en el estado del asistente
			return true;
		}

		public void ShowNotification(Notification notification)
		{

		}

		public void ReBind()
		{
			BindTo(state);
		}

    public bool IsDirty
    {
      get { return false; }
    }
	}
}
