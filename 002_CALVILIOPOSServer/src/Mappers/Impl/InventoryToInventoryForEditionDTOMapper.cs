/*
 * Assembles the inventory edit view: the inventory's own date, reason, warehouse and lines, plus
 * the products and warehouses the user can pick from. Each line goes through the injected line
 * mapper, which in turn maps the line's product. The candidate products come from the product
 * loader and the warehouses from the repository, and both lists are fetched again on every Map
 * call.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using System.Linq;
    using Bus.SystemManagement.DTOs;
    using Bus.Warehouse.DTOs;
    using Domain.Repositories;
    using Domain.Warehouse;
    using Services;
    using Warehouse = Domain.Warehouse.Warehouse;

    public class InventoryToInventoryForEditionDTOMapper : IMapper<Inventory, InventoryForEditionDTO>
    {
        private readonly IProductLoader productLoader;
        private readonly IMapper<InventoryLine, InventoryLineForEditionDTO> lineMapper;
        private readonly IMapper<Warehouse, WarehouseInListDTO> warehouseMapper;
        private readonly IWarehouseRepository warehouseRepository;

        public InventoryToInventoryForEditionDTOMapper(IProductLoader productLoader, IMapper<InventoryLine, InventoryLineForEditionDTO> lineMapper, IMapper<Warehouse, WarehouseInListDTO> warehouseMapper, IWarehouseRepository warehouseRepository)
        {
            this.productLoader = productLoader;
            this.lineMapper = lineMapper;
            this.warehouseMapper = warehouseMapper;
            this.warehouseRepository = warehouseRepository;
        }

        public InventoryForEditionDTO Map(Inventory source)
        {
            // Lines are copied into an array in source order. ExistingProducts is used as the
            // loader returns it, with no mapping here. The selected Warehouse and
            // ExistingWarehouses go through the same warehouse mapper.
            return new InventoryForEditionDTO
                       {
                           Reason = source.Reason,
                           Id = source.Id,
                           Date = source.Date,
                           Lines = source.Lines.Select(x => this.lineMapper.Map(x)).ToArray(),
                           ExistingProducts = this.productLoader.FindForInventory(),
                           ExistingWarehouses = this.warehouseRepository.FindAll().Select(this.warehouseMapper.Map).ToArray(),
                           Warehouse = this.warehouseMapper.Map(source.Warehouse)
                       };
        }
    }
}
