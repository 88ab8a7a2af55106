/*
 * Changes the print mode of one point of sale, records a ChangePrintMode audit event naming the
 * POS and the resulting mode, and returns the new WhenPrint value. The change runs inside the
 * transaction that AutoCommitMessageHandler commits after Process returns.
 */
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class ChangePrintModeHandler : AutoCommitMessageHandler<ChangePrintModeRequest>
    {
        private readonly IPosRepository repository;
        private readonly IAuditEventDAO auditory;

        public ChangePrintModeHandler(IPosRepository repository, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(ChangePrintModeRequest request)
        {
            Domain.Restaurant.Pos pos = repository.FindById(request.PosId);
            pos.BasicInvoiceOptions.ChangePrintMode();
            // The audit text is built after ChangePrintMode, so it describes the mode in effect
            // after the change. The response likewise reports that new mode.
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.ChangePrintMode, request)
                .Text(Msg.MSG_PRINT_MODE_CHANGED, Audit.String(pos), pos.BasicInvoiceOptions.WhenPrint.GetDescription()));
            return new ChangePrintModeResponse
            {
                WhenPrint = pos.BasicInvoiceOptions.WhenPrint
            };
        }
    }
}
