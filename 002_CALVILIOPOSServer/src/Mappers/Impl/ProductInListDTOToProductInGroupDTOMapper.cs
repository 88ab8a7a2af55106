/*
 * Copies a product list DTO into a product-in-group DTO field by field, renaming Family to
 * FamilyName; a null source throws NullReferenceException.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using CALVILIO.POS.Bus.SystemManagement.DTOs;

    public class ProductInListDTOToProductInGroupDTOMapper : IMapper<ProductInListDTO, ProductInGroupDTO>
    {
        public ProductInGroupDTO Map(ProductInListDTO source)
        {
            return new ProductInGroupDTO
            {
                Id = source.Id,
                Name = source.Name,
                CategorySummary = source.CategorySummary,
                FamilyName = source.Family
            };
        }
    }
}
