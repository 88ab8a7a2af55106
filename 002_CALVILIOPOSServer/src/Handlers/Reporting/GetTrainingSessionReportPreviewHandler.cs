/*
 * Builds a text preview of the training session report for one point of sale. The request's POS id
 * is resolved through the repository, the training session service builds the report for that POS,
 * and the accounting printing service renders it as the returned preview string.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetTrainingSessionReportPreviewHandler : AutoCommitMessageHandler<GetTrainingSessionReportPreviewRequest>
    {
        private readonly ITrainingSessionService service;
        private readonly IAccountingReportPrintingService reportPrintingService;
        private readonly IPosRepository posRepository;

        public GetTrainingSessionReportPreviewHandler(
            ITrainingSessionService service,
            IAccountingReportPrintingService reportPrintingService,
            IPosRepository posRepository)
        {
            this.service = service;
            this.reportPrintingService = reportPrintingService;
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(GetTrainingSessionReportPreviewRequest request)
        {
            // The POS comes from the request's id. Whatever the repository returns for an unknown
            // id is passed on to BuildReport without checking.
            var pos = this.posRepository.FindById(request.PosId);
            TrainingSessionReport report = this.service.BuildReport(pos);
            // Only the rendered text reaches the client; the report object itself is not returned.
            string preview = this.reportPrintingService.GetTrainingSessionPreview(report);
            return new GetTrainingSessionReportPreviewResponse(){Preview = preview};
        }
    }
}
