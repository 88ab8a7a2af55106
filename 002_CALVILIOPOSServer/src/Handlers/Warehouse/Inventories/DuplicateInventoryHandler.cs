/*
 * Builds an edit DTO that copies a stored inventory so the client can save it as another one. The
 * original is loaded and mapped inside a transaction, and only the DTO is then altered: its Id is
 * cleared and its reason is wrapped in the localized copy-of message.
 */
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Bus.Common.Messages;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Inventories
{
    public class DuplicateInventoryHandler: AbstractMessageHandler<DuplicateInventoryRequest>
    {
        private readonly IInventoryRepository repository;
        private readonly IMapper<Inventory, InventoryForEditionDTO> mapper;

        public DuplicateInventoryHandler(IInventoryRepository repository, IMapper<Inventory, InventoryForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(DuplicateInventoryRequest message)
        {
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                Inventory original = repository.FindById(message.Id);
                InventoryForEditionDTO dto = mapper.Map(original);

                // Clearing the Id keeps the copy from carrying the original's identity back to the
                // server.
                dto.Id = 0;
                dto.Reason = Localize.Text(Msg.MSG_COPY_OF, dto.Reason);

                tx.Commit();

                return new DuplicateInventoryResponse { Data = dto };
            }
        }
    }
}
