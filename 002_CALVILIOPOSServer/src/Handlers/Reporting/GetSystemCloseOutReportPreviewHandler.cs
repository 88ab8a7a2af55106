/*
 * Builds a text preview of the system close-out report. The request's user id is resolved to a
 * user and the repository's current close-out is fetched. Both are passed to the balance generator
 * to build the report, and the accounting printing service renders that report as the preview
 * string returned to the client.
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
    public class GetSystemCloseOutReportPreviewHandler : AutoCommitMessageHandler<GetSystemCloseOutReportPreviewRequest>
    {
        private readonly IBalanceReportGenerator balanceGenerator;
        private readonly IAccountingReportPrintingService reportPrintingService;
        private readonly IUserRepository userRepository;
        private readonly ISystemCloseOutRepository closeOutRepository;

        public GetSystemCloseOutReportPreviewHandler(
            IBalanceReportGenerator balanceGenerator,
            IAccountingReportPrintingService reportPrintingService,
            IUserRepository userRepository,
            ISystemCloseOutRepository closeOutRepository)
        {
            this.balanceGenerator = balanceGenerator;
            this.closeOutRepository = closeOutRepository;
            this.reportPrintingService = reportPrintingService;
            this.userRepository = userRepository;
        }

        protected override AbstractMessage Process(GetSystemCloseOutReportPreviewRequest request)
        {
            // The user is looked up by id from the request and handed to the generator together
            // with the close-out. This handler itself does not check whether the lookup found a
            // user.
            var user = this.userRepository.FindById(request.UserId);
            // The preview always uses the current close-out from the repository; the request names
            // no particular close-out.
            var current = this.closeOutRepository.GetCurrent();
            SystemCloseOutReport report = this.balanceGenerator.GenerateSystem(current, user);

            // Only the rendered string is returned; the report object built above is not placed in
            // the response.
            string preview = this.reportPrintingService.GetSystemCloseOutPreview(report);
            return new GetSystemCloseOutReportPreviewResponse(){Preview = preview};
        }
    }
}
