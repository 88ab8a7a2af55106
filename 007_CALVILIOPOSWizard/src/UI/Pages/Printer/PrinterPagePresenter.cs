/*
 * Prints a test ticket for the printer page. PrintTest opens a unit of work and a transaction,
 * then builds a default ESC/POS or RDL template through one of two private helpers. It fills that
 * template with a sample invoice through the print data factory and sends the job to the named
 * printer through the executor. A PrintException is shown to the user as a localized error
 * message; any other exception leaves the method.
 */
using System.Linq;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Common.Exceptions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Common.Printing;

namespace CALVILIO.POS.Wizard.UI.Pages.Printer
{
	public class PrinterPagePresenter : WizardPagePresenter, IPrinterPagePresenter
	{
		readonly IEscPosTemplateConfigurationRepository templateConfigurationRepository;
		readonly IRdlBodyRepository rdlBodyRepository;
		readonly ITicketPrintJobExecutor executor;
		readonly IDocumentPrintDataFactory dataFactory;

		public PrinterPagePresenter(IEscPosTemplateConfigurationRepository templateConfigurationRepository,
			IPrinterPage page, CALVILIO.Windows.Forms.IMessageBoxProvider messageBox, ITicketPrintJobExecutor executor,
			IRdlBodyRepository rdlBodyRepository,
			IDocumentPrintDataFactory dataFactory)
			: base(page, messageBox)
		{
			this.templateConfigurationRepository = templateConfigurationRepository;
			this.dataFactory = dataFactory;
			this.rdlBodyRepository = rdlBodyRepository;
			this.executor = executor;
		}

		public void PrintTest(string printerName, PrintTemplateType printTemplateType, string languageCode)
		{
			try
			{
				using (var unitOfWork = UnitOfWork.Start())
				using (var transaction = unitOfWork.BeginTransaction())
				{
					// Any value other than EscPos takes the RDL branch, so a new template type
					// would print with the RDL template.
					PrintTemplate template = printTemplateType == PrintTemplateType.EscPos ?
						(PrintTemplate)GetEscPosDefaultTemplate(languageCode) :
						(PrintTemplate)GetRdlDefaultTemplate(languageCode);

					// The same template instance both shapes the print data in CreateFor and
					// creates the job, so the two must stay paired.
					template.CreatePrintJob(printerName, dataFactory.CreateFor(SampleDocuments.CreateInvoice(), template, false), 1, executor).Print();

					// Commit is reached only when Print returns without throwing.
					transaction.Commit();
				}

			}
			catch (PrintException pe)
			{
				MessageBox.Show(Localize.Text(Res.Msg.MSG_PRINT_TEST_ERROR, new object[] { pe.Message }), Localize.Text(Res.Common.WARNING), System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		private RdlTemplate GetRdlDefaultTemplate(string languageCode)
		{
			// First throws if the repository holds no RDL body with the ESC_POS paper type. That
			// exception is not a PrintException, so PrintTest does not catch it.
			var template = new RdlTemplate()
			{
				Body = rdlBodyRepository.FindAll().First(x => x.PaperType == RdlPaperType.ESC_POS),
				Name = Localize.Text(Res.Cfg.PRINTER_PAGE_SAMPLE_TEMPLATE_NAME),
				LanguageCode = languageCode,
			};

			return template;
		}

		private EscPosTemplate GetEscPosDefaultTemplate(string languageCode)
		{
			var template = DefaultPrintTemplates.CreateDefaultEscPosTemplate(languageCode);

			// The default template's configuration is swapped for the stored one with the same Id,
			// loaded inside PrintTest's unit of work.
			template.Configuration = templateConfigurationRepository.FindById(template.Configuration.Id);

			return template;
		}
	}
}
