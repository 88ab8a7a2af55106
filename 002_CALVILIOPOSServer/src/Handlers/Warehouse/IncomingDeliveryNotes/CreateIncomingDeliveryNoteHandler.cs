/*
 * Gives the client a blank incoming delivery note to fill in. A new IncomingDeliveryNote is mapped
 * to the edition DTO inside a transaction that is then rolled back, so nothing is stored.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Warehouse.IncomingDeliveryNotes
{
    public class CreateIncomingDeliveryNoteHandler : AbstractMessageHandler<CreateIncomingDeliveryNoteRequest>
    {
        private readonly IMapper<IncomingDeliveryNote,IncomingDeliveryNoteForEditionDTO> mapper;

        public CreateIncomingDeliveryNoteHandler(IMapper<IncomingDeliveryNote, IncomingDeliveryNoteForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreateIncomingDeliveryNoteRequest message)
        {
            using (var transaction =UnitOfWork.Current.BeginTransaction())
            {
                // The new entity is never handed to a repository. It exists only so the mapper
                // produces a DTO with the defaults a fresh note has.
                var data = mapper.Map(new IncomingDeliveryNote());

                transaction.Rollback();

                return new CreateIncomingDeliveryNoteResponse {Data = data};
            }
        }
    }
}
