/*
 * Builds the list of purchasable products, with their current stock in one warehouse, for export
 * in the format the request names. Process loads the products, asks the stock service for their
 * quantities in the requested warehouse, loads that warehouse, and passes all of it with the
 * format to the injected mapper, whose output becomes the response's product list.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.Warehouse.PurchaseOrders
{
    public class GetProductsToExportForPurchaseHandler : AutoCommitMessageHandler<GetProductsToExportForPurchaseRequest>
    {
        private readonly IProductRepository repository;
        private readonly IWarehouseRepository warehouseRepository;
        private readonly IStockService stockService;
        private readonly IProductsToExportMapper mapper;

        public GetProductsToExportForPurchaseHandler(
                IProductRepository repository, 
                IWarehouseRepository warehouseRepository,
                IStockService stockService,
                IProductsToExportMapper mapper)
        {
            this.repository = repository;
            this.warehouseRepository = warehouseRepository;
            this.stockService = stockService;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetProductsToExportForPurchaseRequest request)
        {
            var products = repository.FindForPurchase();
            // Stock is requested only for the ids of the products loaded above, so the stock data
            // and the product list cover the same products when they reach the mapper.
            var stock = stockService.GetCurrentStock(request.WarehouseId, products.Select(x => x.Id).ToArray());
            var warehouse = warehouseRepository.FindById(request.WarehouseId);

            return new GetProductsToExportForPurchaseResponse
            {
                Products = mapper.Map(products, warehouse, stock, request.Format)
            };
        }
    }
}
