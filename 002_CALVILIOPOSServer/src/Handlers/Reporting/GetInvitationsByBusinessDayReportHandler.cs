/*
 * Builds the invitations report by passing the request's From and To range, POS group ids and
 * invoice profile unchanged to the report service's GetInvitationsByUserReport, and returns the
 * result in the response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Reporting
{
	public class GetInvitationsByBusinessDayReportHandler : AutoCommitMessageHandler<GetInvitationsByBusinessDayReportRequest>
	{
		private readonly IReportService service;

		public GetInvitationsByBusinessDayReportHandler(IReportService service)
		{
			this.service = service;
		}

		protected override AbstractMessage Process(GetInvitationsByBusinessDayReportRequest request)
		{
			return new GetInvitationsByBusinessDayReportResponse
			{
				Report = service.GetInvitationsByUserReport(request.From, request.To, request.PosGroupsIds, request.InvoiceProfile)
			};
		}
	}
}
