/*
 * Produces an unsaved copy of an incoming delivery note for editing. The note is loaded and mapped
 * to its edition DTO. The header gets id 0 and a localized copy-of document number. Every line is
 * reset so it reads as new and no longer refers to a purchase order line. The transaction is then
 * committed and the DTO returned.
 */
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Warehouse.IncomingDeliveryNotes
{
    public class DuplicateIncomingDeliveryNoteHandler:AbstractMessageHandler<DuplicateIncomingDeliveryNoteRequest>
    {
        private readonly IIncomingDeliveryNoteRepository repository;
        private readonly IMapper<IncomingDeliveryNote,IncomingDeliveryNoteForEditionDTO> mapper;

        public DuplicateIncomingDeliveryNoteHandler(IIncomingDeliveryNoteRepository repository, IMapper<IncomingDeliveryNote,IncomingDeliveryNoteForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(DuplicateIncomingDeliveryNoteRequest message)
        {
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var entity = repository.FindById(message.Id);

                var duplicatedDeliveryNote = mapper.Map(entity);

                // Only the DTO changes here; the loaded entity keeps its own id and document
                // number.
                duplicatedDeliveryNote.Id = 0;
                duplicatedDeliveryNote.DocumentNumber = Localize.Text(Res.Msg.MSG_COPY_OF, duplicatedDeliveryNote.DocumentNumber);

                // modify lines
                duplicatedDeliveryNote.Lines.Each(x =>
                                                      {
                                                          // Line id 0 marks each line as new, just as id 0
                                                          // does for the header.
                                                          x.Id = 0;
                                                          // The purchase order link and its reference text are
                                                          // cleared together. The copy then carries a null
                                                          // line id and an empty reference instead of the
                                                          // source note's purchase order lines.
                                                          x.PurchaseOrderLineId = null;
                                                          x.PurchaseOrderReference = string.Empty;
                                                      });

                // Unlike the supplier copy, this commits. The steps above changed only the DTO,
                // not the entity.
                transaction.Commit();

                return new DuplicateIncomingDeliveryNoteResponse
                           {
                               Data = duplicatedDeliveryNote
                           };
            }
        }
    }
}
