/*
 * Reprints a stored training session by sending its saved preview to the printer of the requesting
 * point of sale. The session is looked up by the request's SummaryId. No report is built again and
 * no audit event is written; the printed content is whatever the stored session holds in Preview.
 */
namespace CALVILIO.POS.Server.Handlers.Reporting
{
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Reporting.Messages;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Domain.Services;
    using CALVILIO.POS.Server.Handlers.Common;
    using CALVILIO.POS.Server.Services;

    public class PrintTrainingSessionHandler : AutoCommitMessageHandler<PrintTrainingSessionRequest>
    {
        private readonly ITrainingSessionRepository repository;
        private readonly IPosRepository posRepository;
        private readonly IAccountingReportPrintingService printingService;


        public PrintTrainingSessionHandler(ITrainingSessionRepository repository,
                                                IPosRepository posRepository,
                                                IAccountingReportPrintingService printingService)
        {
            this.repository = repository;
            this.printingService = printingService;
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(PrintTrainingSessionRequest request)
        {
            var session = repository.FindById(request.SummaryId);
            var pos = posRepository.FindById(request.PosId);
            // The printer name comes from the POS's BasicInvoiceOptions and is passed first,
            // followed by the stored preview.
            printingService.PrintPreview(pos.BasicInvoiceOptions.PrinterName, session.Preview);
            return new PrintTrainingSessionResponse();
        }
    }
}
