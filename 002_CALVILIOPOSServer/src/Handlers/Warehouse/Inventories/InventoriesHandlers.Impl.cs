/*
 * Handles four inventory requests. Two of them import counted inventory from CSV lines, one
 * reports expected stock, and one lists the products to count. Both imports pass the warehouse id,
 * the date and the CSV lines to IInventoryService and return the resulting lines. The
 * expected-stock handler opens and commits its own transaction around a single movement query. The
 * product list comes straight from the product loader.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Inventories
{
	public class ImportCompleteInventoryHandler : AutoCommitMessageHandler<ImportCompleteInventoryRequest>
	{
		readonly IInventoryService service;

		public ImportCompleteInventoryHandler(IInventoryService service)
		{
			this.service = service;
		}

		/// <summary>
		/// Complete import: the service's complete-inventory method builds the lines from the
		/// request's warehouse, date and CSV lines.
		/// </summary>
		protected override AbstractMessage Process(ImportCompleteInventoryRequest request)
		{
			return new ImportCompleteInventoryResponse
			{
				Lines = service.GetCompleteInventoryFor(request.WarehouseId, request.Date, request.InventoryCsvLines)
			};
		}
	}

    public class GetExpectedStockInSaleUnitHandler : AbstractMessageHandler<GetExpectedStockInSaleUnitRequest>
    {
        readonly IMovementDAO movements;

        public GetExpectedStockInSaleUnitHandler(IMovementDAO movements)
        {
            this.movements = movements;
        }

        /// <summary>
        /// Unlike the auto-commit handlers here, this one opens its own transaction and commits it
        /// after the single read.
        /// </summary>
        public override AbstractMessage Handle(GetExpectedStockInSaleUnitRequest message)
        {
            using(var tx = UnitOfWork.Current.BeginTransaction())
            {
                // Stock is asked for one exact combination of warehouse, product, size, color and
                // date, expressed in sale units.
                var response = new GetExpectedStockInSaleUnitResponse
                {
                    Stock = movements.GetStockInSaleUnitFor(message.WarehouseId, message.ProductId, message.SizeId, message.ColorId, message.Date)
                };
                // The response is built before the commit, so the stock value has already been
                // computed when the transaction ends.
                tx.Commit();
                return response;
            }
        }
    }

    public class ImportPartialInventoryHandler : AutoCommitMessageHandler<ImportPartialInventoryFromRequest>
	{
		readonly IInventoryService service;

		public ImportPartialInventoryHandler(IInventoryService service)
		{
			this.service = service;
		}
		
		/// <summary>
		/// Partial import: the inputs are the same as for the complete import, but the service's
		/// partial-inventory method builds the lines.
		/// </summary>
		protected override AbstractMessage Process(ImportPartialInventoryFromRequest request)
		{
			return new ImportPartialInventoryFromResponse
			{
				Lines = service.GetPartialInventoryFor(request.WarehouseId, request.Date, request.InventoryCsvLines)
			};
		}
	}

	public class GetProductsForInventoryHandler : AutoCommitMessageHandler<GetProductsForInventoryRequest>
	{
		readonly IProductLoader productLoader;

		public GetProductsForInventoryHandler(IProductLoader productLoader)
		{
			this.productLoader = productLoader;
		}

		/// <summary>
		/// The loader decides which products are eligible for inventory, and its result goes
		/// unchanged into the response.
		/// </summary>
		protected override AbstractMessage Process(GetProductsForInventoryRequest request)
		{
			return new GetProductsForInventoryResponse
			{
				Products = productLoader.FindForInventory()
			};
		}
	}
}
