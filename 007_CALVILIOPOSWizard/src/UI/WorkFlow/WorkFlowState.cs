/*
 * Derived steps supply only Next and Previous; MoveNext, MoveBack and Last all funnel through
 * MoveTo, which makes the target step the workflow's CurrentState and hands back that step's
 * presenter.
 */
using CALVILIO.POS.Wizard.UI.Pages;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Stack.Castle;

namespace CALVILIO.POS.Wizard.UI.WorkFlow
{
    /// <summary>
    /// One page of the wizard's workflow. Each state knows the page before and after it for the
    /// chosen mode, and moving replaces the workflow's current state.
    /// </summary>
    public abstract class WorkFlowState
    {
        private readonly WizardWorkFlow workflow;
        private readonly IWizardPagePresenter current;

        protected WorkFlowState(WizardWorkFlow workflow, IWizardPagePresenter current)
        {
            this.workflow = workflow;
            this.current = current;
        }

        protected WizardWorkFlow WorkFlow
        {
            get { return workflow; }
        }

        public IWizardPagePresenter Current
        {
            get { return current; }
        }

        public virtual bool IsFirst
        {
            get { return false; }
        }

        public virtual bool IsLast
        {
            get { return false; }
        }

        public IWizardPagePresenter MoveNext(WizardState state)
        {
            return MoveTo(Next(state));
        }

        public IWizardPagePresenter MoveBack(WizardState state)
        {
            return MoveTo(Previous(state));
        }

        /// <summary>
        /// Jumps to the End step from any page, skipping Summary and SaveChanges; the state
        /// argument is not used.
        /// </summary>
        public IWizardPagePresenter Last(WizardState state)
        {
            return MoveTo(new EndPageState(workflow));
        }

        protected abstract WorkFlowState Next(WizardState state);

        protected abstract WorkFlowState Previous(WizardState state);

        /// <summary>
        /// Static because derived constructors call it in their base-constructor argument, where
        /// instance members cannot be used.
        /// </summary>
        protected static T Resolve<T>()
        {
            return IoC.Resolve<T>();
        }

        private IWizardPagePresenter MoveTo(WorkFlowState state)
        {
            // CurrentState is replaced before the new presenter is returned, so after any move the
            // two already agree.
            workflow.CurrentState = state;
            return state.Current;
        }
    }
}
