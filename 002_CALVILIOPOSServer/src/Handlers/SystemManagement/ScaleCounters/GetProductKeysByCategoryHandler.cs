/*
 * Returns the products of one category as ProductForKeyDTO entries carrying Id, name and family
 * name. These products are the ones that can be placed on scale keys, which
 * SaveScaleCounterHandler stores by product Id.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ScaleCounters
{
    public class GetProductKeysByCategoryHandler : AutoCommitMessageHandler<GetProductKeysByCategoryRequest>
    {
        private readonly IProductRepository productRepository;
        private readonly ICategoryRepository repository;

        public GetProductKeysByCategoryHandler(ICategoryRepository repository, 
                                               IProductRepository productRepository)
        {
            this.repository = repository;
            this.productRepository = productRepository;
        }

        protected override AbstractMessage Process(GetProductKeysByCategoryRequest request)
        {
            // The category entity is looked up first because FindByCategory takes the entity, not
            // its Id.
            var category = repository.FindById(request.CategoryId);
            var products = productRepository.FindByCategory(category);
            // Products without a family get FamilyName "" instead of null. ToArray runs the
            // projection before the response is built.
            var productKeys = products.Select(x =>
                new ProductForKeyDTO
                {
                    Id = x.Id,
                    Name = x.Name,
                    FamilyName = x.Family != null ? x.Family.Name : ""
                })
                .ToArray();

            return new GetProductKeysCategoryResponse
                   {
                       Products = productKeys
                   };
        }
    }
}
