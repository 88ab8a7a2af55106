/*
 * Answers a create-inventory request with an edit DTO mapped from a brand-new, unsaved Inventory,
 * so the client receives an empty form carrying whatever defaults the entity and mapper supply.
 * The mapping runs inside a transaction that is rolled back, not committed, since nothing here
 * should be stored.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Inventories
{
    public class CreateInventoryHandler: AbstractMessageHandler<CreateInventoryRequest>
    {
        private readonly IMapper<Inventory, InventoryForEditionDTO> mapper;

        public CreateInventoryHandler(IMapper<Inventory, InventoryForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreateInventoryRequest message)
        {
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                var model = mapper.Map(new Inventory());

                tx.Rollback();

                return new CreateInventoryResponse
                {
                    Data = model
                };
            }
        }
    }
}
