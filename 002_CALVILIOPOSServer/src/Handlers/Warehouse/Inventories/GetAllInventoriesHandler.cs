/*
 * Lists every inventory as a light DTO with Id, date, reason and the warehouse's name, inside a
 * transaction that is rolled back because the handler only reads.
 */
namespace CALVILIO.POS.Server.Handlers.Warehouse.Inventories
{
    using System.Linq;
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Warehouse.DTOs;
    using CALVILIO.POS.Bus.Warehouse.Messages;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.Stack.Persistence;
    using CALVILIO.POS.Server.Handlers.Common;

    public class GetAllInventoriesHandler: AbstractMessageHandler<GetAllInventoriesRequest>
    {
        private readonly IInventoryRepository repository;

        public GetAllInventoriesHandler(IInventoryRepository repository)
        {
            this.repository = repository;
        }

        public override AbstractMessage Handle(GetAllInventoriesRequest message)
        {
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                // Select is deferred; each inventory's Warehouse must be non-null or the
                // projection throws when it runs.
                var items = repository
                    .FindAll()
                    .Select(inventory => new InventoryInListDTO()
                        {
                            Id = inventory.Id,
                            Date = inventory.Date,
                            Reason = inventory.Reason,
                            Warehouse = inventory.Warehouse.Name
                        });

                // ToArray forces the projection here, before Rollback; returning the lazy query
                // would run it after the transaction has been disposed.
                var response = new GetAllInventoriesResponse { All = items.ToArray() };

                tx.Rollback();

                return response;
            }
        }
    }
}
