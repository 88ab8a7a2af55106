/*
 * Runs database creation when the save page is activated. The work is queued on a thread-pool
 * thread with its own unit of work and transaction, and it reports progress to the page. Unless
 * cancelled, it then stores the default language, commits, and moves the wizard forward on the UI
 * thread. CanClose and the creator's cancel-check callback share isCancelled, coordinated through
 * a ManualResetEvent.
 */
using System;
using System.Threading;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure.Localization;
using CALVILIO.POS.Wizard.Services;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Stack.Persistence;
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.Wizard.UI.Pages.SaveChanges
{
	public class SaveChangesPagePresenter : WizardPagePresenter, ISaveChangesPagePresenter
	{
		private readonly ISaveChangesPage page;
		private readonly IWizardDBCreatorFactory factory;
		private readonly IDefaultApplicationLanguageStore languageStore;
		private readonly ILocalizerFactory localizerFactory;

		private bool isCancelled;
		private readonly ManualResetEvent waitForCancelConfirmation;

		public SaveChangesPagePresenter(ISaveChangesPage page, IMessageBoxProvider messageBox, IWizardDBCreatorFactory factory,
			IDefaultApplicationLanguageStore languageStore, ILocalizerFactory localizerFactory) : base(page, messageBox)
		{
			this.page = page;
			this.localizerFactory = localizerFactory;
			this.languageStore = languageStore;
			this.factory = factory;
			// Starts signalled, so cancel checks pass straight through until CanClose resets the
			// event.
			this.waitForCancelConfirmation = new ManualResetEvent(true);
		}

		public override void Activate(IWizardView view, WizardState state)
		{
			base.Activate(view, state);

			view.EnableBackButton = false;
			// Cancelling is offered only in Import mode; back and next stay disabled while the
			// worker runs.
			view.EnableCancelButton = state.Mode == WizardMode.Import;
			view.EnableNextButton = false;
			isCancelled = false;

			ThreadPool.QueueUserWorkItem(param =>
			{
				// The localizer belongs to the current thread, so the pool thread sets its own
				// language from the state before creating the database.
				using (var unitOfWork = UnitOfWork.Start())
				using (var transaction = unitOfWork.BeginTransaction())
				{
          //Configuramos el idioma del thread
          localizerFactory.GetCurrentThreadLocalizer().SetLanguageCode(state.LanguageCode);

					var dbCreator = factory.Create(state);

					dbCreator.CreateDB(state,
						() =>
						{
							// Blocks while CanClose is deciding, so the creator reads the decided
							// flag rather than the value from before the question.
							waitForCancelConfirmation.WaitOne();
							return isCancelled;
						},
						msg => page.ShowStatusFromAnyThread(msg),
              state.LanguageCode);

					// When cancelled, the transaction is disposed without Commit, the default
					// language is left unchanged and the wizard does not advance.
					if (!isCancelled)
					{
						languageStore.SetDefaultLanguageCode(state.LanguageCode);
						transaction.Commit();

						// The worker is not on the UI thread, so view.Next is marshalled there
						// through the page control.
						page.AsUserControl().Invoke(new Action(view.Next));
					}
				}
			});
		}

    public override bool CanClose()
    {
				// Reset before asking and Set afterwards, so a cancel check made in the meantime
				// waits for the result of base.CanClose.
				waitForCancelConfirmation.Reset();
				isCancelled = base.CanClose();
				waitForCancelConfirmation.Set();
      return isCancelled;
    }
	}
}
