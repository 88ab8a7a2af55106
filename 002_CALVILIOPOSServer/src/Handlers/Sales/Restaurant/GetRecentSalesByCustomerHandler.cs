/*
 * Returns the recent sales for the request's customer id. The whole lookup is delegated to the
 * product loader, and its result goes unchanged into the response under the auto-commit base
 * handler.
 */
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetRecentSalesByCustomerHandler : AutoCommitMessageHandler<GetRecentSalesByCustomerRequest>
    {
        private readonly IProductLoader loader;

        public GetRecentSalesByCustomerHandler(IProductLoader loader)
        {
            this.loader = loader;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(GetRecentSalesByCustomerRequest request)
        {
            return new GetRecentSalesByCustomerResponse { RecentSales = loader.FindRecentSalesByCustomer(request.CustomerId) };
        }
    }
}
