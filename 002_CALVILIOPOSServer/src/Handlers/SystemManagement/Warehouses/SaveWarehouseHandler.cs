/*
 * Saves a warehouse from its edit DTO and audits the save. GetSupplier either creates a new
 * warehouse or loads the existing one, and overwrites its name and address. Process then hands the
 * warehouse to the repository and registers an audit event with the warehouse's description and
 * details.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Warehouses
{
    public class SaveWarehouseHandler : Common.AutoCommitMessageHandler<SaveWarehouseRequest>
    {
        private readonly IMapper<Bus.Sales.Tickets.DTOs.AddressDTO, Address> addressMapper;
        private readonly IWarehouseRepository repository;
        private readonly IAuditEventDAO auditory;

        public SaveWarehouseHandler( 
            IMapper<Bus.Sales.Tickets.DTOs.AddressDTO, Address> addressMapper,
            IWarehouseRepository repository,
            IAuditEventDAO auditory)
        {
            this.addressMapper = addressMapper;
            this.repository = repository;
            this.auditory = auditory;
        }

        /// <summary>
        /// The audit is registered after Save, so its details reflect the values just stored.
        /// </summary>
        protected override AbstractMessage Process( SaveWarehouseRequest request )
        {
            var warehouse = GetSupplier( request.Data );
            repository.Save( warehouse );

            auditory.Register( Audit.Event( Bus.Security.DTOs.AuditEventType.WarehouseSaved, request )
                .Text( Msg.MSG_WAREHOUSE_SAVED, Audit.String( warehouse ) )
                .Details( Audit.Details(warehouse) ));

            return new SaveWarehouseResponse();
        }

        /// <summary>
        /// An Id of 0 means a new warehouse, as produced by the create and duplicate handlers; any
        /// other Id loads the stored entity so that it is updated in place.
        /// </summary>
        private Domain.Warehouse.Warehouse GetSupplier(WarehouseForEditionDTO dto)
        {
            var warehouse = dto.Id == 0 ? new Domain.Warehouse.Warehouse() : repository.FindById( dto.Id );
            // The name is trimmed before storing, matching the trimmed comparison used by
            // ValidateWarehouseHandler.
            warehouse.Name = dto.Name.Trim();

            // The address is replaced as a whole by a newly mapped Address rather than merged
            // field by field.
            warehouse.Address = addressMapper.Map( dto.Address );

            return warehouse;
        }
    }
}
