/*
 * Serves the three incoming delivery note requests: loading one note for editing, listing all
 * notes, and saving an edited note. The edit path reads the note by id and maps it to an edition
 * DTO inside a transaction that it then rolls back. The listing passes the loader's result
 * straight into the response. The save path maps the DTO back to a domain note, saves it, flushes
 * the unit of work, marks it completed, and then writes an audit event.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Common.Warehouse;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Warehouse.IncomingDeliveryNotes
{
    /// <summary>
    /// Read-only handler: it derives from AbstractMessageHandler rather than the auto-commit base,
    /// so it manages its own transaction.
    /// </summary>
    public class EditIncomingDeliveryNoteHandler : AbstractMessageHandler<EditIncomingDeliveryNoteRequest>
    {
        readonly IIncomingDeliveryNoteRepository repository;
        readonly IMapper<IncomingDeliveryNote, IncomingDeliveryNoteForEditionDTO> mapper;

        public EditIncomingDeliveryNoteHandler(IIncomingDeliveryNoteRepository repository, IMapper<Domain.Warehouse.IncomingDeliveryNote, IncomingDeliveryNoteForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(EditIncomingDeliveryNoteRequest message)
        {
            // The lookup and the mapping both run while the transaction is open, so the DTO is
            // fully built before the transaction ends.
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var incomingDeliveryNote = repository.FindById(message.Id);
                var response = new EditIncomingDeliveryNoteResponse
                {
                    Data = mapper.Map(incomingDeliveryNote)
                };
                // The response already holds the mapped data, so rolling back only discards the
                // transaction, which was opened just for reading.
                tx.Rollback();

                return response;
            }
        }
    }

    public class GetAllIncomingDeliveryNotesHandler : AutoCommitMessageHandler<GetAllIncomingDeliveryNotesRequest>
    {
        readonly IWarehouseDocumentLoader loader;

        public GetAllIncomingDeliveryNotesHandler(IWarehouseDocumentLoader loader)
        {
            this.loader = loader;
        }

        /// <summary>
        /// Process is the hook that the AutoCommitMessageHandler base calls, so this handler opens
        /// no transaction of its own; the loader's result goes unchanged into All.
        /// </summary>
        protected override AbstractMessage Process(GetAllIncomingDeliveryNotesRequest request)
        {
            return new GetAllIncomingDeliveryNotesResponse
            {
                All = loader.FindAllIncomingDeliveryNotes()
            };
        }
    }

    public class SaveIncomingDeliveryNoteHandler : AutoCommitMessageHandler<SaveIncomingDeliveryNoteRequest>
    {
        readonly IIncomingDeliveryNoteRepository repository;
        readonly IAuditEventDAO auditory;
        readonly IMapper<IncomingDeliveryNoteForEditionDTO, IncomingDeliveryNote> mapper;

        public SaveIncomingDeliveryNoteHandler(
            IIncomingDeliveryNoteRepository repository,
            IAuditEventDAO auditory,
            IMapper<IncomingDeliveryNoteForEditionDTO, IncomingDeliveryNote> mapper)
        {
            this.repository = repository;
            this.auditory = auditory;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(SaveIncomingDeliveryNoteRequest request)
        {
            // The mapper turns the edition DTO into the domain note that is persisted.
            var incomingDeliveryNote = mapper.Map(request.Data);
            repository.Save(incomingDeliveryNote);
            // The flush pushes the pending save out within the current unit of work before
            // Completed is called and the audit text and details are built from the note.
            UnitOfWork.Current.Flush();
            incomingDeliveryNote.Completed();

            // The audit event records the event type and the request, a localized message
            // containing the note's string form, and the note's details.
            auditory.Register(
                Audit.Event(AuditEventType.IncomingDeliveryNoteSaved, request)
                    .Text(Msg.MSG_INCOMING_DELIVERY_NOTE_SAVED, Audit.String(incomingDeliveryNote))
                    .Details(Audit.Details(incomingDeliveryNote)));

            return new SaveIncomingDeliveryNoteResponse();
        }
    }
}
