/*
 * Flattens a product into the short entry used when products are listed inside a group.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.Stack;

namespace CALVILIO.POS.Server.Mappers.Impl {

    public class ProductToProductInGroupDTOMapper
        : IMapper<Product, ProductInGroupDTO> {

        public ProductInGroupDTO Map(Product source) {

            // FamilyName dereferences source.Family, so a product whose Family is null causes a
            // NullReferenceException here.
            return new ProductInGroupDTO {
                Id = source.Id,
                Name = source.Name,
                CategorySummary = source.CategorySummary,
                FamilyName = source.Family.Name
            };
        }

    }

}
