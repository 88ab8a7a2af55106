/*
 * Builds a print preview of a partial balance for one point of sale and one user. The point of
 * sale and user are loaded by the ids in the request. The balance generator produces the partial
 * report from them, and the accounting printing service turns that report into the preview
 * returned in the response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Bus.Licensing.DTOs;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Infrastructure.Licensing;
using CALVILIO.POS.Infrastructure.System;


namespace CALVILIO.POS.Server.Handlers.Reporting
{
    public class GetPartialBalanceReportPreviewHandler : AutoCommitMessageHandler<GetPartialBalanceReportPreviewRequest>
    {
        private readonly IBalanceReportGenerator generator;
        private readonly IAccountingReportPrintingService printingService;
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;

        public GetPartialBalanceReportPreviewHandler(IBalanceReportGenerator generator, IAccountingReportPrintingService printingService, IPosRepository posRepository, IUserRepository userRepository)
        {
            this.generator = generator;
            this.printingService = printingService;
            this.posRepository = posRepository;
            this.userRepository = userRepository;
        }

        protected override AbstractMessage Process(GetPartialBalanceReportPreviewRequest request)
        {
            var pos = posRepository.FindById(request.PosId);
            var user = userRepository.FindById(request.UserId);
            // The order is fixed: the report needs both loaded entities, and the preview needs the
            // report. The lookups are passed on without any check here.
            var report = generator.GeneratePartial(pos, user);

            return new GetPartialBalanceReportPreviewResponse
            {
                Preview = this.printingService.GetPartialBalancePrintPreview(report),
            };
        }
    }
}
