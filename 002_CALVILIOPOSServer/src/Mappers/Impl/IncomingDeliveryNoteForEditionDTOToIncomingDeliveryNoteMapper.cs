/*
 * Turns an edited incoming delivery note DTO back into a domain entity. An id of 0 creates a new
 * note, and any other id loads the stored one. The header fields are then overwritten and the
 * lines are rebuilt from the DTO. The supplier goes through the injected mapper, while the
 * warehouse and each line's lot are loaded by id.
 */
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class IncomingDeliveryNoteForEditionDTOToIncomingDeliveryNoteMapper 
        : IMapper<IncomingDeliveryNoteForEditionDTO, IncomingDeliveryNote>
    {
        private readonly IIncomingDeliveryNoteRepository repository;
        private readonly IWarehouseRepository warehouseRepository;
        private readonly IMapper<SupplierDetailsDTO, SupplierDetails> mapper;
        private readonly ILotRepository lotRepository;

        public IncomingDeliveryNoteForEditionDTOToIncomingDeliveryNoteMapper(IIncomingDeliveryNoteRepository repository, 
            IWarehouseRepository warehouseRepository,
            IMapper<SupplierDetailsDTO, SupplierDetails> mapper,
            ILotRepository  lotRepository)
        {
            this.repository = repository;
            this.warehouseRepository = warehouseRepository;
            this.mapper = mapper;
            this.lotRepository = lotRepository;
        }

        public IncomingDeliveryNote Map(IncomingDeliveryNoteForEditionDTO dto)
        {
            var incomingDelNote = dto.Id == 0 ? new IncomingDeliveryNote() : repository.FindById(dto.Id);

            incomingDelNote.CashDiscount = dto.CashDiscount;
            // Percentages are stored divided by 100, the inverse of the offer mapper's
            // multiplication by 100. Each line's discount percentage below is converted the same
            // way.
            incomingDelNote.DiscountRate = dto.DiscountPercentage / 100;
            incomingDelNote.Date = dto.Date;
            // DocumentNumber must not be null here, because Trim is called on it.
            incomingDelNote.DocumentNumber = dto.DocumentNumber.Trim();
            incomingDelNote.Supplier = mapper.Map(dto.Supplier);
            incomingDelNote.Notes = dto.Notes;
            incomingDelNote.Warehouse = warehouseRepository.FindById(dto.Warehouse.Id);
            // The lines are cleared and then re-added from the DTO, so an existing note takes the
            // DTO's lines in place of its stored ones rather than in addition to them.
            incomingDelNote.ClearLines();

            dto.Lines.Each(x =>
            {
                // Each line's product is built only from DTO fields, including the size and colour
                // attributes, not loaded from the catalogue. The lot is fetched with one
                // repository call per line.
                incomingDelNote.AddLine(new PurchasedProduct(x.Product.Id, x.Product.Name, x.Product.VatId, x.Product.VatRate, 
                    x.Product.SurchargeRate, x.Product.PurchaseToSaleUnitFactor,
                    BuildAttributes(x.Product.Attributes)), x.QuantityInPurchaseUnit, 
                    x.PricePerPurchaseUnit, x.CashDiscount, x.DiscountPercentage/100, 
                    lotRepository.FindById(x.Lot.Id), x.PurchaseOrderLineId, x.SerialNumbers);
            });

            return incomingDelNote;
        }

        private ProductAttributes BuildAttributes(ProductAttributesDTO attributes)
        {
            return new ProductAttributes(attributes.SizeId, attributes.SizeName, attributes.ColorId, attributes.ColorName);
        }
    }
}
