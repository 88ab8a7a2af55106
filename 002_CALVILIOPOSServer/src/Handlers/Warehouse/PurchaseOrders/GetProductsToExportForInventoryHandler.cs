/*
 * Builds the product list a warehouse exports for taking inventory. It loads the products eligible
 * for inventory, fetches their current stock in the requested warehouse by product id, and loads
 * the warehouse. All of these, with the requested format, go to the mapper, whose result becomes
 * the response.
 */
using System.Linq;
using CALVILIO.POS.Bus.Warehouse.Exporting;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Warehouse.PurchaseOrders
{
  public class GetProductsToExportForInventoryHandler : AutoCommitMessageHandler<GetProductsToExportForInventoryRequest>
  {
    private readonly IProductRepository repository;
    private readonly IWarehouseRepository warehouseRepository;
    private readonly IStockService stockService;
    private readonly IProductsToExportMapper mapper;

    public GetProductsToExportForInventoryHandler(IProductRepository repository, 
      IStockService stockService, IWarehouseRepository warehouseRepository, IProductsToExportMapper mapper)
    {
      this.repository = repository;
      this.stockService = stockService;
      this.warehouseRepository = warehouseRepository;
      this.mapper = mapper;
    }

    protected override Bus.Common.Messages.AbstractMessage Process(GetProductsToExportForInventoryRequest request)
    {
      var products = repository.FindForInventory();
      // Stock is requested only for the ids of the products just loaded, so the mapper receives
      // stock for exactly that set.
      var stock = stockService.GetCurrentStock(request.WarehouseId, products.Select(x => x.Id).ToArray());
      var warehouse = warehouseRepository.FindById(request.WarehouseId);
      
      return new GetProductsToExportForInventoryResponse()
      {
        Products = mapper.Map(products, warehouse, stock, request.Format)
      };
    }
  }
}
