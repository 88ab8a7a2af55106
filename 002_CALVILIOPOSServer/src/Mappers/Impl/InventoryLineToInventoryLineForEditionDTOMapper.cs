/*
 * Converts one inventory count line for editing. It keeps the line id and both the expected and
 * actual stock in sale units, and turns the product into a StockedProductDTO through the injected
 * product mapper.
 */
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Warehouse;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class InventoryLineToInventoryLineForEditionDTOMapper : IMapper<InventoryLine, InventoryLineForEditionDTO>
    {
        /// <summary>
        /// The inventory edition mapper calls this line mapper for every line, so the product
        /// mapper runs once per inventory line.
        /// </summary>
        private readonly IMapper<StockedProduct, StockedProductDTO> productMapper;

        public InventoryLineToInventoryLineForEditionDTOMapper(IMapper<StockedProduct, StockedProductDTO> productMapper)
        {
            this.productMapper = productMapper;
        }

        public InventoryLineForEditionDTO Map(InventoryLine source)
        {
            return new InventoryLineForEditionDTO
                       {
                           Id = source.Id,
                           Product = this.productMapper.Map(source.Product),
                           ExpectedStockInSaleUnit = source.ExpectedStockInSaleUnit,
                           ActualStockInSaleUnit = source.ActualStockInSaleUnit
                       };
        }
    }
}
