/*
 * Builds the edit DTO for a stock change. It combines the document's own data (reason, id, date,
 * type, warehouses and lines) with lookup lists the editor offers: products from FindForInventory,
 * every warehouse, and every StockChangeType value. Lines go through MapLine, which uses the
 * injected stocked-product and lot mappers. So each Map call also reads the product loader and the
 * warehouse repository, not just the given stock change.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Common.Warehouse;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class StockChangeToStockChangeForEditionDTOMapper : IMapper<StockChange, StockChangeForEditionDTO>
    {
        private readonly IProductLoader productLoader;
        private readonly IMapper<StockedProduct, StockedProductDTO> stockedProductMapper;
        private readonly IMapper<Lot, LotInDocumentDTO> lotMapper;
        private readonly IWarehouseRepository warehouseRepository;
        /// <summary>
        /// Formats the document's source and destination warehouses and the full warehouse list, so
        /// all three share one DTO shape.
        /// </summary>
        private readonly IMapper<Domain.Warehouse.Warehouse, WarehouseInListDTO> warehouseMapper;

        public StockChangeToStockChangeForEditionDTOMapper(IMapper<StockedProduct, StockedProductDTO> stockedProductMapper,
            IMapper<Lot, LotInDocumentDTO> lotMapper, IProductLoader productLoader, IWarehouseRepository warehouseRepository, IMapper<Domain.Warehouse.Warehouse, WarehouseInListDTO> warehouseMapper)
        {
            this.lotMapper = lotMapper;
            this.productLoader = productLoader;
            this.warehouseRepository = warehouseRepository;
            this.warehouseMapper = warehouseMapper;
            this.stockedProductMapper = stockedProductMapper;
        }

        public StockChangeForEditionDTO Map(StockChange source)
        {
            return new StockChangeForEditionDTO
            {
                Reason = source.Reason,
                Id = source.Id,
                Date = source.Date,
                Lines = source.Lines.Select(MapLine).ToArray(),
                ExistingProducts = productLoader.FindForInventory(),
                FromWarehouse = warehouseMapper.Map(source.FromWarehouse),
                ToWarehouse = warehouseMapper.Map(source.ToWarehouse),
                ExistingWarehouses = warehouseRepository.FindAll().Select(warehouseMapper.Map).ToArray(),
                ExistingTypes = (StockChangeType[])Enum.GetValues(typeof(StockChangeType)),
                Type = source.Type
            };
        }

        private StockChangeLineForEditionDTO MapLine(StockChangeLine line)
        {
            return new StockChangeLineForEditionDTO
            {
                Id = line.Id,
                Product = stockedProductMapper.Map(line.Product),
                QuantityInSaleUnit = line.QuantityInSaleUnit,
                Lot = lotMapper.Map(line.Lot),
                SerialNumbers = line.SerialNumbers.ToArray()
            };
        }
    }
}
