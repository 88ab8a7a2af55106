/*
 * Deletes the EPL label with the requested id and records an EplLabelDeleted audit event naming
 * it.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.EplLabels
{
    public class DeleteEplLabelHandler : AutoCommitMessageHandler<DeleteEplLabelRequest>
    {
        private readonly IEplLabelRepository eplLabelRepository;
        private readonly IAuditEventDAO auditory;

        public DeleteEplLabelHandler(IEplLabelRepository eplLabelRepository, IAuditEventDAO auditory)
        {
            this.eplLabelRepository = eplLabelRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeleteEplLabelRequest message)
        {
            var eplLabel = eplLabelRepository.FindById(message.Id);
            this.eplLabelRepository.Delete(eplLabel);
            // The audit text is built from the entity instance loaded before the delete. That
            // instance is still held in memory after Delete has run, and Delete runs before the
            // audit entry is registered.
            this.auditory.Register(Audit.Event(AuditEventType.EplLabelDeleted, message).Text(Res.Msg.MSG_EPL_LABEL_DELETED, Audit.String(eplLabel)));
            return new DeleteEplLabelResponse();
        }
    }
}
