/*
 * Answers whether a warehouse can be deleted by passing the requested Id to the repository's
 * CanDelete check.
 */
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Warehouses
{
    public class CanDeleteWarehouseHandler :
        Common.AutoCommitMessageHandler<CanDeleteWarehouseRequest>
    {
        private readonly IWarehouseRepository warehouseRepository;

        public CanDeleteWarehouseHandler(IWarehouseRepository warehouseRepository)
        {
            this.warehouseRepository = warehouseRepository;
        }

        /// <summary>
        /// Returns the repository's answer as it is, without loading the warehouse.
        /// </summary>
        protected override Bus.Common.Messages.AbstractMessage Process(CanDeleteWarehouseRequest request)
        {
            return new CanDeleteWarehouseResponse() { CanBeDeleted = warehouseRepository.CanDelete(request.Id) };
        }
    }
}
