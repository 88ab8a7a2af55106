/*
 * Prints a ticket log book of invoices on a POS printer inside a transaction that the handler
 * opens itself. Handle is overridden directly, and the POS is loaded by id for its printer name.
 * The request's invoices and summary are wrapped in InvoicesReportPrintData and handed to the
 * printing service, and then the transaction is committed.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Common.Persistence;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.ApplicationModeChange;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;


namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class PrintTicketsReportHandler : AbstractMessageHandler<PrintInvoicesReportRequest>
    {
        private readonly IEscPosReportPrintingService service;
        private readonly IPosRepository repository;

        public PrintTicketsReportHandler(IEscPosReportPrintingService service, IPosRepository repository)
        {
            this.service = service;
            this.repository = repository;
        }

        public override AbstractMessage Handle(PrintInvoicesReportRequest message)
        {
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {               
                var pos = repository.FindById(message.PosId);            
                // The printed content comes only from the request's invoices and summary. The
                // loaded POS contributes nothing but the printer name.
                service.PrintTicketLogBook(new InvoicesReportPrintData(message.Invoices, message.Summary), pos.BasicInvoiceOptions.PrinterName);
                                
                // Commit comes after the print call, so a failure while loading the POS or
                // printing leaves the block without a commit.
                tx.Commit();

                return new PrintInvoicesReportResponse();
            }
        }
    }
}
