namespace CALVILIO.POS.Server.Mappers.Impl
{
    using System.Collections.Generic;
    using System.Linq;

    using CALVILIO.POS.Bus.Common.DTOs;
    using CALVILIO.POS.Bus.SystemManagement.DTOs;
    using CALVILIO.POS.Domain.Catalogue;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Server.Services;

    /// <summary>
    /// This class is responsible for converting the category to a dto for edition.
    /// </summary>
    public class CategoryToCategoryForEditionDTOMapper : IMapper<Category, CategoryForEditionDTO>
    {
        /// <summary>The style mapper.</summary>
        private readonly IMapper<Domain.Style, StyleForEditionDTO> styleMapper;

        /// <summary>The product in list mapper.</summary>
        private readonly IMapper<ProductInListDTO, ProductInGroupDTO> productInListMapper;

        /// <summary>The pos group mapper.</summary>
        private readonly IMapper<Domain.Restaurant.PosGroup, PosGroupInListDTO> posGroupMapper;

        /// <summary>The pos group repository.</summary>
        private readonly IPosGroupRepository posGroupRepository;

        /// <summary>
        /// Loads every product as list summaries; the category's own products are picked from these
        /// by name, not read from the category itself.
        /// </summary>
        private readonly IProductLoader productLoader;

        /// <summary>Initializes a new instance of the <see cref="CategoryToCategoryForEditionDTOMapper"/> class.</summary>
        /// <param name="styleMapper">The style mapper.</param>
        /// <param name="productInListMapper">The product in list mapper.</param>
        /// <param name="productLoader"> The product loader. </param>
        /// <param name="posGroupMapper">The pos group mapper.</param>
        /// <param name="posGroupRepository">The pos group repository.</param>
        public CategoryToCategoryForEditionDTOMapper(
            IMapper<Domain.Style, StyleForEditionDTO> styleMapper, 
            IMapper<ProductInListDTO, ProductInGroupDTO> productInListMapper, 
            IProductLoader productLoader, 
            IMapper<Domain.Restaurant.PosGroup, PosGroupInListDTO> posGroupMapper, 
            IPosGroupRepository posGroupRepository)
        {
            this.styleMapper = styleMapper;
            this.productLoader = productLoader;
            this.posGroupMapper = posGroupMapper;
            this.posGroupRepository = posGroupRepository;
            this.productInListMapper = productInListMapper;
        }

        /// <summary>Maps the data present in source Category model to the source DTO.</summary>
        /// <param name="source">The category model.</param>
        /// <returns>The CategoryForEditionDTO with the category model data.</returns>
        /// <remarks>The method has to be stateless.</remarks>
        public CategoryForEditionDTO Map(Category source)
        {
            // Loaded once and used for both the category's products and the full list, so both
            // come from the same snapshot of products.
            var products = this.productLoader.FindAll();
            // Every group in the repository is mapped so the editor can offer all of them,
            // whatever the category currently allows.
            var existingPosGroups = this.posGroupRepository.FindAll().Select(x => this.posGroupMapper.Map(x)).ToArray();
            // Only the groups this category is limited to; these matter when ValidForAllPosGroups
            // is false.
            var posGroups = source.ValidPosGroups.Select(x => this.posGroupMapper.Map(x)).ToArray();
            return new CategoryForEditionDTO
                {
                    Id = source.Id, 
                    Name = source.Name, 
                    Products = this.GetProductsInCategory(source.Name, products).Select(p => this.productInListMapper.Map(p))
                        .ToArray(), 
                    ExistingProducts = products.Select(p => this.productInListMapper.Map(p)).ToArray(),
                    Style = this.styleMapper.Map(source.Style), 
                    ShowInPos = source.ShowInPos,
                    ExistingPosGroups = existingPosGroups, ValidPosGroups = posGroups, 
                    ValidForAllPosGroups = source.ValidForAllPosGroups
                };
        }

        /// <summary>Gets the products in category.</summary>
        /// <param name="name">The name.</param>
        /// <param name="products">The products.</param>
        /// <returns>A IEnumerable of <see cref="ProductInListDTO"/>.</returns>
        private IEnumerable<ProductInListDTO> GetProductsInCategory(string name, IEnumerable<ProductInListDTO> products)
        {
            // A category with an empty name matches no product, even one whose summary has an
            // empty entry, as in "Drinks, ," which yields an empty item after trimming.
            if (name == string.Empty)
            {
                return Enumerable.Empty<ProductInListDTO>();
            }

            // The filter is lazy and runs when Map calls ToArray, so products is enumerated twice
            // in Map: once here and once for ExistingProducts.
            return products.Where(
                x =>
                    {
                        // CategorySummary holds category names joined by commas; a null summary
                        // throws here.
                        var categories = x.CategorySummary.Split(',');
                        // Exact, case-sensitive match after trimming: "Drinks, Food" matches
                        // "Food" but not "food" or "Foo".
                        return categories.Select(c => c.Trim()).Contains(name);
                    });
        }
    }
}
