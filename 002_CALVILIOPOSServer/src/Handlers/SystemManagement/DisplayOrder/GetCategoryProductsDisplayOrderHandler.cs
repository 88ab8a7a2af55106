/*
 * Answers a request for one category's products in display order. It loads the category and its
 * products, asks the display order service to sort them by the category's id, maps each sorted
 * product to a SortableProductDTO and returns them in one response. All of this runs inside a
 * single transaction opened on the current unit of work, which is committed just before the
 * response is returned.
 */
using System.Linq;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class GetCategoryProductsDisplayOrderHandler : AbstractMessageHandler<GetCategoryProductsDisplayOrderRequest>
    {
        private readonly IDisplayOrderService displayOrderService;
        private readonly IMapper<Product, SortableProductDTO> mapper;
        private readonly ICategoryRepository categoryRepository;
        private readonly IProductRepository productRepository;


        public GetCategoryProductsDisplayOrderHandler(IDisplayOrderService displayOrderService,
                                                      IMapper<Product, SortableProductDTO> mapper,
                                                      ICategoryRepository categoryRepository,
                                                      IProductRepository productRepository)
        {
            this.displayOrderService = displayOrderService;
            this.productRepository = productRepository;
            this.categoryRepository = categoryRepository;

            this.mapper = mapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(GetCategoryProductsDisplayOrderRequest message)
        {
            // If any step below throws, Commit is never reached and the transaction is only
            // disposed by the using block.
            using (var t = UnitOfWork.Current.BeginTransaction())
            {
                var category = categoryRepository.FindById(message.CategoryId);

                var products = productRepository.FindByCategory(category);

                // The handler does not reorder anything itself; the order of the response is
                // exactly the order SortCategoryProducts returns.
                var sorted = displayOrderService.SortCategoryProducts(category.Id, products);

                // Select is lazy, so mapping really runs at ToArray below; that is why the array
                // is built before Commit, keeping every mapper call inside the transaction.
                var dtos = sorted.Select(p => mapper.Map(p));

                var response = new GetCategoryProductsDisplayOrderResponse
                {
                    Products = dtos.ToArray()
                };

                t.Commit();

                return response;
            }
        }
    }
}
