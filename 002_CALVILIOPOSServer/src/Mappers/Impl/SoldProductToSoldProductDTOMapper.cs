/*
 * Builds the DTO for a product as sold on a ticket line. It copies the price, the VAT id and
 * rates, and the print mode, and hands the nested attributes to the injected attributes mapper.
 */
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Ordering;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class SoldProductToSoldProductDTOMapper : IMapper<SoldProduct, SoldProductDTO>
    {
        private readonly IMapper<ProductAttributes, ProductAttributesDTO> mapper;

        public SoldProductToSoldProductDTOMapper(IMapper<ProductAttributes, ProductAttributesDTO> mapper)
        {
            this.mapper = mapper;
        }

        public SoldProductDTO Map(SoldProduct source)
        {
            return new SoldProductDTO
                       {
                           Id = source.ProductId,
                           Name = source.ProductName,
                           Price = source.Price,
                           VatId = source.VatId,
                           VatRate = source.VatRate,
                           SurchargeRate = source.SurchargeRate,
                           Attributes = mapper.Map(source.Attributes),
                           PrintMode = source.PrintMode
                       };
        }
    }
}
