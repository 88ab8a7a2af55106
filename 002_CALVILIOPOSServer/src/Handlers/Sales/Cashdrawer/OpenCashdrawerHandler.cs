/*
 * Opens the cash drawer through the printer that the point of sale names for it, then registers an
 * audit event naming that point of sale.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Cashdrawer.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Infrastructure;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Cashdrawer
{
    public class OpenCashdrawerHandler : AutoCommitMessageHandler<OpenCashdrawerRequest>
    {
        private readonly ICashdrawerService cashdrawer;
        private readonly IPosRepository posRepository;
        private readonly IAuditEventDAO auditory;

        public OpenCashdrawerHandler(ICashdrawerService cashdrawer, IPosRepository posRepository, IAuditEventDAO auditory)
        {
            this.cashdrawer = cashdrawer;
            this.auditory = auditory;
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(OpenCashdrawerRequest request)
        {
            var pos = posRepository.FindById(request.PosId);
            cashdrawer.Open(pos.CashdrawerPrinter);
            
            // Registration comes after Open, so a drawer open that throws leaves no audit entry.
            auditory.Register(Audit
                .Event(AuditEventType.CashdrawerOpened, request)
                .Text(Res.Msg.MSG_CASH_DRAWER_OPENED, Audit.String(pos)));

            return new OpenCashdrawerResponse();
        }
    }
}
