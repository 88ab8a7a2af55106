/*
 * Answers a request for the products that can be purchased. The list comes straight from the
 * product loader's FindForPurchase.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Warehouse.IncomingDeliveryNotes
{
    public class GetProductsForPurchaseHandler : AutoCommitMessageHandler<GetProductsForPurchaseRequest>
    {
        private readonly IProductLoader productLoader;

        public GetProductsForPurchaseHandler(IProductLoader productLoader)
        {
            this.productLoader = productLoader;
        }

        protected override AbstractMessage Process(GetProductsForPurchaseRequest request)
        {
            return new GetProductsForPurchaseResponse {Products = productLoader.FindForPurchase()};
        }
    }
}
