/*
 * Maps a warehouse to its edit form. The address goes through the injected address mapper instead
 * of being flattened, so the form receives it as a nested DTO.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Warehouse;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class WarehouseToWarehouseForEditionDTOMapper : IMapper<Warehouse, WarehouseForEditionDTO>
    {
        private readonly IMapper<Domain.Restaurant.Address, AddressDTO> mapper;
        public WarehouseToWarehouseForEditionDTOMapper(IMapper<Domain.Restaurant.Address, AddressDTO> mapper)
        {
            this.mapper = mapper;
        }

        public WarehouseForEditionDTO Map(Warehouse source)
        {
            return new WarehouseForEditionDTO
            {
                Name = source.Name,
                Id = source.Id,
                Address = mapper.Map(source.Address)
            };
        }
    }
}
