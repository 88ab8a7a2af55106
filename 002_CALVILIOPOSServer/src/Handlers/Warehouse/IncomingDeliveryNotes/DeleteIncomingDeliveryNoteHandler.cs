/*
 * Deletes an incoming delivery note by id. It then calls the entity's Deleted method and records
 * an audit event describing the note, inside Process under the AutoCommitMessageHandler base.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using NHibernate;

namespace CALVILIO.POS.Server.Handlers.Warehouse.IncomingDeliveryNotes
{
    public class DeleteIncomingDeliveryNoteHandler:AutoCommitMessageHandler<DeleteIncomingDeliveryNoteRequest>
    {
        private readonly IIncomingDeliveryNoteRepository incomingDeliveryNoteRepository;
        private readonly IAuditEventDAO auditory;

        public DeleteIncomingDeliveryNoteHandler(IIncomingDeliveryNoteRepository incomingDeliveryNoteRepository, IAuditEventDAO auditory)
        {
            this.incomingDeliveryNoteRepository = incomingDeliveryNoteRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeleteIncomingDeliveryNoteRequest message)
        {
            var deliveryNote = incomingDeliveryNoteRepository.FindById(message.Id);

            // The order is Delete, then Deleted, then audit, all on the same loaded object. The
            // audit text therefore describes the note as it stands after Deleted has run.
            incomingDeliveryNoteRepository.Delete(deliveryNote);

            deliveryNote.Deleted();
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.DeleteIncomingDeliveryNote, message)
                .Text(Res.Msg.MSG_INCOMING_DELIVERY_NOTE_DELETED,Audit.String(deliveryNote)));

            return new DeleteIncomingDeliveryNoteResponse();
        }
    }
}
