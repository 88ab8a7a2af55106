/*
 * Flattens a warehouse into a list row, copying its name and id and, from its address, only the
 * street, zip code, region and city.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Warehouse;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class WarehouseToWarehouseInListDTOMapper : IMapper<Warehouse, WarehouseInListDTO>
    {
        public WarehouseInListDTO Map(Warehouse source)
        {
            return new WarehouseInListDTO
                       {
                           Name = source.Name,
                           Id = source.Id,
                           Street = source.Address.Street,
                           ZipCode = source.Address.ZipCode,
                           Region = source.Address.Region,
                           City = source.Address.City
                       };
        }
    }
}
