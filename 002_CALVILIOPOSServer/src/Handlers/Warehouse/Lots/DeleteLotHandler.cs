/*
 * Deletes a lot by id and records an audit event whose text names the deleted lot.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Lots
{
    public class DeleteLotHandler : AutoCommitMessageHandler<DeleteLotRequest>
    {
        private readonly ILotRepository repository;
        private readonly IAuditEventDAO audit;

        public DeleteLotHandler(ILotRepository repository, IAuditEventDAO audit)
        {
            this.repository = repository;
            this.audit = audit;
        }

        protected override AbstractMessage Process(DeleteLotRequest request)
        {
            // The entity is loaded first so that it can be passed to Delete and described in the
            // audit text.
            Lot lot = repository.FindById(request.Id);

            repository.Delete(lot);
            
            // Audit.String reads the lot object after Delete has been called on the repository.
            audit.Register(Audit
                .Event(AuditEventType.LotDelete, request).Text(Res.Msg.MSG_LOT_DELETED, Audit.String(lot)));

            return new DeleteLotResponse();
        }
    }
}
