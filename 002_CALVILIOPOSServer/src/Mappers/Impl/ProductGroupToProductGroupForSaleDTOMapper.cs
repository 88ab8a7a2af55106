/*
 * Turns a catalogue product group into the DTO shown for sale. The DTO carries the group's id, its
 * style converted by the injected style mapper, and a type tag worked out from the group's runtime
 * class.
 */
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Server.Services.Impl;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ProductGroupToProductGroupForSaleDTOMapper : IMapper<IProductGroup, ProductGroupForSaleDTO>
    {
        private readonly IMapper<Style, CALVILIO.POS.Bus.Common.DTOs.StyleDTO> styleMapper;

        public ProductGroupToProductGroupForSaleDTOMapper(IMapper<Style, CALVILIO.POS.Bus.Common.DTOs.StyleDTO> styleMapper)
        {
            this.styleMapper = styleMapper;
        }

        public ProductGroupForSaleDTO Map(IProductGroup source)
        {
            return new ProductGroupForSaleDTO
                       {
                           Id = source.Id,
                           Style = styleMapper.Map(source.Style),
                           Type = GetTypeFrom(source),
                       };
        }

        /// <summary>
        /// The checks run in the order Family, Category, ProductForDirectSale. Any other
        /// IProductGroup implementation throws ArgumentException, so a new group class needs a
        /// branch here before it can be mapped.
        /// </summary>
        private static ProductGroupType GetTypeFrom(IProductGroup source)
        {
            if (source is Family) return ProductGroupType.Family;
            if (source is Category) return ProductGroupType.Category;
            if (source is ProductForDirectSale) return ProductGroupType.Product;
            throw new System.ArgumentException("No sé como obtener el tipo de {0}".FormatWith(source.GetType()));
        }
    }
}
