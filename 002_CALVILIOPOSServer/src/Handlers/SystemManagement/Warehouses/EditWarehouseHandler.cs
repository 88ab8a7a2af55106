/*
 * Loads one warehouse by Id and returns it mapped to its edit DTO.
 */
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Warehouses
{
    public class EditWarehouseHandler : Common.AutoCommitMessageHandler<EditWarehouseRequest>
    {
        private readonly IWarehouseRepository repository;
        private readonly IMapper<Domain.Warehouse.Warehouse,
            Bus.SystemManagement.DTOs.WarehouseForEditionDTO> mapper;

        public EditWarehouseHandler(
            IWarehouseRepository repository,
            IMapper<Domain.Warehouse.Warehouse, Bus.SystemManagement.DTOs.WarehouseForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        /// <summary>
        /// Read only; the result of the repository lookup goes straight to the mapper.
        /// </summary>
        protected override Bus.Common.Messages.AbstractMessage Process(EditWarehouseRequest request)
        {
            var supplier = repository.FindById( request.Id );
            return new EditWarehouseResponse { Data = mapper.Map( supplier ) };
        }
    }
}
