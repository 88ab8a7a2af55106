/*
 * Returns the editable form of a new, unsaved warehouse, mapped from a default Warehouse instance
 * inside an explicitly managed transaction.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Warehouses
{
    public class CreateWarehouseHandler : Common.AbstractMessageHandler<CreateWarehouseRequest>
    {
        private readonly IMapper<Domain.Warehouse.Warehouse, Bus.SystemManagement.DTOs.WarehouseForEditionDTO> mapper;

        public CreateWarehouseHandler( IMapper<Domain.Warehouse.Warehouse, Bus.SystemManagement.DTOs.WarehouseForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle( CreateWarehouseRequest message )
        {
            // Unlike the auto-commit handlers, this one opens its own transaction on the current
            // unit of work and commits it before returning; the using block disposes the
            // transaction on every exit path, including when mapping throws.
            using ( var tx = UnitOfWork.Current.BeginTransaction() )
            {
                var data = mapper.Map( new Domain.Warehouse.Warehouse() );
                tx.Commit();
                return new CreateWarehouseResponse() { Data = data };
            }
        }
    }
}
