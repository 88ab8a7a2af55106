/*
 * Drives the wizard by moving the workflow between page presenters, handing the shared WizardState
 * to each page, and setting the frame's buttons for the page being entered. Start must run first,
 * because it stores the state and selects the first presenter before the view is shown.
 */
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Wizard.UI.Pages;
using CALVILIO.POS.Wizard.UI.Pages.Start;
using CALVILIO.POS.Wizard.UI.Pages.Summary;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.UI {
	public class WizardController : IWizardController {
		private readonly IWorkFlow<IWizardPagePresenter, WizardState> workflow;
		private readonly IWizardView wizardView;
		internal WizardState currentState;

		public WizardController(IWizardView wizardView, IWorkFlow<IWizardPagePresenter, WizardState> workflow) {

			this.wizardView = wizardView;
			this.workflow = workflow;
		}

		public void Start(WizardState state) {
			currentState = state;
			wizardView.SetController(this);
			ChangePresenter(null, workflow.MoveNext(state));
			wizardView.Start();
		}

		/// <summary>
		/// Callers pass the result of a move as newPresenter, so the workflow already points at the
		/// new page and the button states below describe it. On the last page Cancel and Back are
		/// off and Next reads Finish.
		/// </summary>
		public virtual void ChangePresenter(IWizardPagePresenter oldPresenter, IWizardPagePresenter newPresenter) {
			if (oldPresenter != null) {
				oldPresenter.Deactivate(wizardView);
			}
			wizardView.EnableCancelButton = !workflow.IsLast;
			wizardView.EnableBackButton = !workflow.IsFirst && !workflow.IsLast; 
			wizardView.NextButtonText = workflow.IsLast
			                       	? Localize.Text(Cfg.WIZARD_FINISH_BTN)
			                       	: Localize.Text(Cfg.WIZARD_NEXT_BTN);
			wizardView.EnableNextButton = true;
			
			newPresenter.Activate(wizardView, currentState);
		}

		public void Next() {
			// On the last page Next always finishes, even when the page refuses to move on.
			if(!workflow.Current.CanMoveNext && !workflow.IsLast) return;
			if (workflow.IsLast) {
				Finish();
				return;
			}
			ChangePresenter(workflow.Current, workflow.MoveNext(currentState));
		}

		public void Back() {
			if(workflow.Current.CanMoveBack)
				ChangePresenter(workflow.Current, workflow.MoveBack(currentState));
		}

		public void Finish() {
			wizardView.Stop();
		}

		/// <summary>
		/// Returns whether the wizard may close. When the current page allows it, the state is
		/// marked cancelled and the wizard jumps to its last page.
		/// </summary>
		public bool Exit() {
			if(workflow.IsLast) {
				return true;
			}
			bool closen = CanClose();
			if (closen) {
				currentState.IsCancelled = true;
				ChangePresenter(workflow.Current, workflow.Last(currentState));
			}
			return closen;
		}

		private bool CanClose() {
			return workflow.Current.CanClose();
		}
	}
}
