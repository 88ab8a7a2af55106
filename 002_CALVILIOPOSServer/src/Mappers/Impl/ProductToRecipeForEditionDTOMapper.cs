/*
 * Exposes a product's recipe for editing. ParentId is the product's own id, and each recipe entry
 * becomes a RecipeItemDTO naming the ingredient product by id and name, with its quantity in sale
 * units. An empty recipe gives an empty array.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using System.Linq;
    using Bus.SystemManagement.DTOs;
    using Domain.Catalogue;

    public class ProductToRecipeForEditionDTOMapper : IMapper<Product, RecipeForEditionDTO>
    {
        public RecipeForEditionDTO Map(Product source)
        {
            return new RecipeForEditionDTO
            {
                ParentId = source.Id,
                RecipeItems = source.Recipe.Select(x => new RecipeItemDTO
                {
                    Ingredient = new IngredientDTO
                    {
                        Id = x.Product.Id,
                        Name = x.Product.Name
                    },
                    QuantityInSaleUnit = x.QuantityInSaleUnits
                }).ToArray()
            };
        }
    }
}
