/*
 * Builds a print preview of the total balance for one point of sale and one user. Both are loaded
 * by the ids in the request. The balance generator builds the total report from them, and the
 * accounting printing service renders that report into the preview carried by the response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetTotalBalanceReportPreviewHandler : AutoCommitMessageHandler<GetTotalBalanceReportPreviewRequest>
    {
        private readonly IBalanceReportGenerator balanceGenerator;
        private readonly IAccountingReportPrintingService reportPrintingService;
        private readonly IUserRepository userRepository;
        private readonly IPosRepository posRepository;

        public GetTotalBalanceReportPreviewHandler(IBalanceReportGenerator balanceGenerator, IAccountingReportPrintingService reportPrintingService, IUserRepository userRepository, IPosRepository posRepository)
        {
            this.balanceGenerator = balanceGenerator;
            this.reportPrintingService = reportPrintingService;
            this.userRepository = userRepository;
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(GetTotalBalanceReportPreviewRequest request)
        {
            var pos = posRepository.FindById(request.PosId);
            var user = userRepository.FindById(request.UserId);
            // Each step feeds the next: the entities feed the report, and the report feeds the
            // preview. Nothing checks the lookup results before GenerateTotal receives them.
            var report = balanceGenerator.GenerateTotal(pos, user);
            var preview = reportPrintingService.GetTotalBalancePrintPreview(report);

            return new GetTotalBalanceReportPreviewResponse
            {
                Preview = preview,
            };
        }
    }
}
