/*
 * Concrete wizard steps: each class resolves its own page presenter from the container in its
 * constructor and names the step to go to on Next and on Back. Routing depends only on
 * WizardState.Mode, read at the moment of each move, and branches in ModePageState.Next,
 * PrinterPageState.Previous, SelectSkinPageState.Next, ActivateMyAgoraPageState.Previous and
 * SummaryPageState.Previous; every other step has a fixed neighbour. Each move constructs a new
 * step object, so the presenter is resolved again on every visit. Changing a route means editing
 * both directions, so that Back retraces the Next path for every mode.
 */
using System;
using CALVILIO.POS.Wizard.UI.Pages.Emailing;
using CALVILIO.POS.Wizard.UI.Pages.End;
using CALVILIO.POS.Wizard.UI.Pages.ImportDB;
using CALVILIO.POS.Wizard.UI.Pages.Mode;
using CALVILIO.POS.Wizard.UI.Pages.MyAgora;
using CALVILIO.POS.Wizard.UI.Pages.PriceList;
using CALVILIO.POS.Wizard.UI.Pages.Printer;
using CALVILIO.POS.Wizard.UI.Pages.SaveChanges;
using CALVILIO.POS.Wizard.UI.Pages.Skin;
using CALVILIO.POS.Wizard.UI.Pages.Start;
using CALVILIO.POS.Wizard.UI.Pages.StockControl;
using CALVILIO.POS.Wizard.UI.Pages.Summary;
using CALVILIO.POS.Wizard.UI.Pages.User;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.UI.WorkFlow
{
    // Page order:
    //   Custom: Start, Mode, User, PriceList, Printer, Skin, StockControl, Emailing, MyAgora, Summary, SaveChanges, End
    //   Demo:   Start, Mode, Printer, Skin, MyAgora, Summary, SaveChanges, End
    //   Import: Start, Mode, ImportDB, Summary, SaveChanges, End

    public class StartPageState : WorkFlowState
    {
        /// <summary>
        /// Resolve runs inside the base-constructor argument, so the container must already hold
        /// the presenter registration when the first step is built.
        /// </summary>
        public StartPageState(WizardWorkFlow workflow) : base(workflow, Resolve<IStartPagePresenter>()) { }

        public override bool IsFirst
        {
            get { return true; }
        }

        protected override WorkFlowState Next(WizardState state) { return new ModePageState(WorkFlow); }

        /// <summary>
        /// Callers must check IsFirst before MoveBack, since this throws InvalidOperationException.
        /// </summary>
        protected override WorkFlowState Previous(WizardState state)
        {
            throw new InvalidOperationException("No se puede retroceder desde la primera página");
        }
    }

    public class ModePageState : WorkFlowState
    {
        public ModePageState(WizardWorkFlow workflow) : base(workflow, Resolve<IModePagePresenter>()) { }

        protected override WorkFlowState Next(WizardState state)
        {
            // For example Demo skips User and PriceList and goes straight to Printer, while Import
            // leaves the shared path entirely until Summary.
            switch (state.Mode)
            {
                case WizardMode.Custom:
                    return new UserPageState(WorkFlow);
                case WizardMode.Demo:
                    return new PrinterPageState(WorkFlow);
                case WizardMode.Import:
                    return new ImportDBPageState(WorkFlow);
                default:
                    // Only a Mode outside the three enum members lands here; a new WizardMode
                    // member needs a case here and a check of the ternaries below, which treat
                    // every non-Custom or non-Import mode alike.
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override WorkFlowState Previous(WizardState state) { return new StartPageState(WorkFlow); }
    }

    public class ImportDBPageState : WorkFlowState
    {
        public ImportDBPageState(WizardWorkFlow workflow) : base(workflow, Resolve<IImportDBPagePresenter>()) { }

        /// <summary>
        /// Import has no printer, skin or module pages and joins the other routes at Summary.
        /// </summary>
        protected override WorkFlowState Next(WizardState state) { return new SummaryPageState(WorkFlow); }

        protected override WorkFlowState Previous(WizardState state) { return new ModePageState(WorkFlow); }
    }

    public class UserPageState : WorkFlowState
    {
        public UserPageState(WizardWorkFlow workflow) : base(workflow, Resolve<IUserPagePresenter>()) { }

        protected override WorkFlowState Next(WizardState state) { return new PriceListPageState(WorkFlow); }

        protected override WorkFlowState Previous(WizardState state) { return new ModePageState(WorkFlow); }
    }

    public class PriceListPageState : WorkFlowState
    {
        public PriceListPageState(WizardWorkFlow workflow) : base(workflow, Resolve<IPriceListPagePresenter>()) { }

        protected override WorkFlowState Next(WizardState state) { return new PrinterPageState(WorkFlow); }

        protected override WorkFlowState Previous(WizardState state) { return new UserPageState(WorkFlow); }
    }

    public class PrinterPageState : WorkFlowState
    {
        public PrinterPageState(WizardWorkFlow workflow) : base(workflow, Resolve<IPrinterPagePresenter>()) { }

        protected override WorkFlowState Next(WizardState state) { return new SelectSkinPageState(WorkFlow); }

        protected override WorkFlowState Previous(WizardState state)
        {
            // Mirrors ModePageState.Next: Custom reached Printer from PriceList, Demo straight
            // from Mode; the cast gives both branches of the conditional the common type
            // WorkFlowState.
            return state.Mode == WizardMode.Custom ? new PriceListPageState(WorkFlow) : (WorkFlowState)new ModePageState(WorkFlow);
        }
    }

    public class SelectSkinPageState : WorkFlowState
    {
        public SelectSkinPageState(WizardWorkFlow workflow) : base(workflow, Resolve<ISelectSkinPagePresenter>()) { }

        protected override WorkFlowState Next(WizardState state)
        {
            // Custom continues into the stock and emailing pages, while Demo jumps ahead to
            // MyAgora, the one module page both routes share.
            return state.Mode == WizardMode.Custom ? new ActivateStockControlPageState(WorkFlow) : (WorkFlowState)new ActivateMyAgoraPageState(WorkFlow);
        }

        protected override WorkFlowState Previous(WizardState state) { return new PrinterPageState(WorkFlow); }
    }

    public class ActivateStockControlPageState : WorkFlowState
    {
        public ActivateStockControlPageState(WizardWorkFlow workflow) : base(workflow, Resolve<IActivateStockControlPagePresenter>()) { }

        protected override WorkFlowState Next(WizardState state) { return new ActivateEmailingPageState(WorkFlow); }

        protected override WorkFlowState Previous(WizardState state) { return new SelectSkinPageState(WorkFlow); }
    }

    public class ActivateEmailingPageState : WorkFlowState
    {
        public ActivateEmailingPageState(WizardWorkFlow workflow) : base(workflow, Resolve<IActivateEmailingPagePresenter>()) { }

        protected override WorkFlowState Next(WizardState state) { return new ActivateMyAgoraPageState(WorkFlow); }

        protected override WorkFlowState Previous(WizardState state) { return new ActivateStockControlPageState(WorkFlow); }
    }

    public class ActivateMyAgoraPageState : WorkFlowState
    {
        public ActivateMyAgoraPageState(WizardWorkFlow workflow) : base(workflow, Resolve<IActivateMyAgoraPagePresenter>()) { }

        protected override WorkFlowState Next(WizardState state) { return new SummaryPageState(WorkFlow); }

        protected override WorkFlowState Previous(WizardState state)
        {
            // Reverse of SelectSkinPageState.Next, so Back from MyAgora returns to Emailing in
            // Custom mode and to Skin in Demo mode.
            return state.Mode == WizardMode.Custom ? new ActivateEmailingPageState(WorkFlow) : (WorkFlowState)new SelectSkinPageState(WorkFlow);
        }
    }

    public class SummaryPageState : WorkFlowState
    {
        public SummaryPageState(WizardWorkFlow workflow) : base(workflow, Resolve<ISummaryPagePresenter>()) { }

        protected override WorkFlowState Next(WizardState state) { return new SaveChangesPageState(WorkFlow); }

        protected override WorkFlowState Previous(WizardState state)
        {
            // Import reached Summary from ImportDB; Custom and Demo both reached it from MyAgora.
            return state.Mode == WizardMode.Import ? new ImportDBPageState(WorkFlow) : (WorkFlowState)new ActivateMyAgoraPageState(WorkFlow);
        }
    }

    public class SaveChangesPageState : WorkFlowState
    {
        public SaveChangesPageState(WizardWorkFlow workflow) : base(workflow, Resolve<ISaveChangesPagePresenter>()) { }

        protected override WorkFlowState Next(WizardState state) { return new EndPageState(WorkFlow); }

        /// <summary>
        /// The route allows returning to Summary; whether Back is offered from SaveChanges is up to
        /// its presenter's CanMoveBack.
        /// </summary>
        protected override WorkFlowState Previous(WizardState state) { return new SummaryPageState(WorkFlow); }
    }

    public class EndPageState : WorkFlowState
    {
        public EndPageState(WizardWorkFlow workflow) : base(workflow, Resolve<IEndPagePresenter>()) { }

        /// <summary>
        /// IsFirst stays false here, yet Previous below also throws, so a caller guarding MoveBack
        /// with IsFirst alone would fail on the End page; IsLast must be checked for both
        /// directions.
        /// </summary>
        public override bool IsLast
        {
            get { return true; }
        }

        protected override WorkFlowState Next(WizardState state)
        {
            throw new InvalidOperationException("No se puede avanzar desde la última página");
        }

        protected override WorkFlowState Previous(WizardState state)
        {
            throw new InvalidOperationException("No se puede retroceder desde la última página");
        }
    }
}
