/*
 * Builds the edit view of a lot. It copies the lot's own fields, turns its movements into rows
 * that carry warehouse names, and adds lists of all warehouses and of the products offered for
 * lots.
 */
using System.Linq;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.Common.System;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class LotToLotForEditionDTOMapper : IMapper<Lot, LotForEditionDTO>
    {
        private readonly IMapper<Product, ProductForTraceabilityDTO> mapper;
        private readonly IMapper<Domain.Warehouse.Warehouse, Bus.SystemManagement.DTOs.WarehouseInListDTO> warehouseMapper;
        private readonly IProductRepository productRepository;
        private readonly IWarehouseRepository warehouseRepository;

        public LotToLotForEditionDTOMapper(IProductRepository productRepository, IMapper<Product, ProductForTraceabilityDTO> mapper, IWarehouseRepository warehouseRepository, IMapper<Domain.Warehouse.Warehouse, Bus.SystemManagement.DTOs.WarehouseInListDTO> warehouseMapper)
        {
            this.productRepository = productRepository;
            this.mapper = mapper;
            this.warehouseRepository = warehouseRepository;
            this.warehouseMapper = warehouseMapper;
        }
        
        public LotForEditionDTO Map(Lot source)
        {
            // Every warehouse is loaded and mapped on each call, whatever the lot's movements
            // refer to.
            var warehouses = warehouseRepository.FindAll().Select(w => warehouseMapper.Map(w)).ToArray();

            var movementDtos = source.GetMovements()
                .Select(x =>
                {
                    // One FindById per movement. The warehouse's Id and Name are read directly
                    // from the result.
                    var warehouse = warehouseRepository.FindById(x.WarehouseId);

                    return new LotMovementForEditionDTO
                    {
                        Id = x.Id,
                        WarehouseId = warehouse.Id,
                        WarehouseName = warehouse.Name,
                        Date = x.Date,
                        MovementType = x.Source.Type,
                        QuantityInSaleUnit = x.QuantityInSaleUnit
                    };                   
                })
                .ToArray();

            return new LotForEditionDTO
            {
                Id = source.Id,
                ControlExpirationDate = source.ExpirationDate.HasValue,
                ControlPackingDate = source.PackingDate.HasValue,
                ExistingProducts = productRepository.FindForLots().Select(x => mapper.Map(x)).ToArray(),                
                ExpirationDate = source.ExpirationDate ?? SystemTime.Today(),
                PackingDate = source.PackingDate ?? SystemTime.Today(),
                Notes = source.Notes,
                Number = source.Number,
                Product = source.Product == null ? null : mapper.Map(source.Product),
                Movements = movementDtos,
                ExistingWarehouses = warehouses                
            };
        }        
    }
}
