/*
 * Returns every purchase order that the warehouse document loader finds, wrapped in a response.
 * The loader does all the querying.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Warehouse.PurchaseOrders
{
    public class GetAllPurchaseOrdersHandler : AutoCommitMessageHandler<GetAllPurchaseOrdersRequest>
    {
        private readonly IWarehouseDocumentLoader loader;

        public GetAllPurchaseOrdersHandler(IWarehouseDocumentLoader loader)
        {
            this.loader = loader;
        }

        protected override AbstractMessage Process(GetAllPurchaseOrdersRequest request)
        {
            return new GetAllPurchaseOrdersResponse { All = loader.FindAllPurchaseOrders() };
        }
    }
}
