/*
 * Loads one inventory by the request's Id and returns it mapped to the edit DTO. Nothing is
 * written, so the transaction is rolled back once the response exists.
 */
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Common.Messages;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Inventories
{
    public class EditInventoryHandler: AbstractMessageHandler<EditInventoryRequest>
    {
        private readonly IInventoryRepository repository;
        private readonly IMapper<Inventory, InventoryForEditionDTO> mapper;

        public EditInventoryHandler(
            IInventoryRepository repository,
            IMapper<Inventory, InventoryForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(EditInventoryRequest message)
        {
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                Inventory model = repository.FindById(message.Id);
                // The response, and so the mapping, is built before Rollback, so every read the
                // mapper makes of the entity happens while the transaction is still open.
                EditInventoryResponse response = new EditInventoryResponse { Data = mapper.Map(model) };

                tx.Rollback();

                return response;
            }
        }
    }
}
