/*
 * Produces an editable copy of an existing warehouse: it loads the warehouse, maps it to its edit
 * DTO, clears the Id and marks the name as a copy. Nothing is saved; the client gets a prefilled
 * form.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Warehouses
{
    public class DuplicateWarehouseHandler : Common.AutoCommitMessageHandler<DuplicateWarehouseRequest>
    {
        private readonly IWarehouseRepository repository;
        private readonly IMapper<Domain.Warehouse.Warehouse, WarehouseForEditionDTO> mapper;

        public DuplicateWarehouseHandler(IWarehouseRepository repository,
            IMapper<Domain.Warehouse.Warehouse, WarehouseForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(DuplicateWarehouseRequest request)
        {
            var warehouse = repository.FindById(request.Id);
            var dto = mapper.Map(warehouse);

            // An Id of 0 is what SaveWarehouseHandler treats as a new warehouse, so saving this
            // DTO creates a new record instead of overwriting the source.
            dto.Id = 0;
            // The original name is passed into the localized "copy of" message, so a warehouse
            // named "Central" comes back with that message built around "Central".
            dto.Name = Localize.Text(Msg.MSG_COPY_OF, dto.Name);

            return new DuplicateWarehouseResponse { Data = dto };
        }
    }
}
