/*
 * Delegates the wizard's page order to WorkFlowState objects: every member forwards to the active
 * state, which the public CurrentState setter can replace. The first MoveNext creates the start
 * page state and returns its page without moving it. That call must come before any other member,
 * since they all read the state.
 */
using System.Linq;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Wizard.UI.Pages;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.UI.WorkFlow {
	public class WizardWorkFlow : IWorkFlow<IWizardPagePresenter, WizardState> {
		private WorkFlowState currentState = null;

		public WorkFlowState CurrentState {
			get { return currentState; }
			set { currentState = value; }
		}

		public IWizardPagePresenter Current {
			get {
                return currentState.Current;
			}
		}
		public IWizardPagePresenter MoveNext(WizardState state) {
			if (currentState == null)
			{
				currentState = new StartPageState(this);
				return currentState.Current;
			}
			return currentState.MoveNext(state);
		}
		public IWizardPagePresenter MoveBack(WizardState state) {
			return currentState.MoveBack(state);
		}
        public IWizardPagePresenter Last(WizardState state) {
            return currentState.Last(state);
        }

		public bool IsFirst { get { return currentState.IsFirst; } }
		public bool IsLast { get { return currentState.IsLast; } }
	}
}
