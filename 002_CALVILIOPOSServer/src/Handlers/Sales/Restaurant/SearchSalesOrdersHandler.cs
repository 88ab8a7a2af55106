/*
 * Searches pending sales orders by free text. The request's search text and training-mode flag go
 * to the sales order DAO, and the matches come back as an array in the response.
 */
using System.Linq;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class SearchSalesOrdersHandler : AutoCommitMessageHandler<SearchSalesOrdersRequest>
    {
        private readonly ISalesOrderDAO dao;

        public SearchSalesOrdersHandler(ISalesOrderDAO dao)
        {
            this.dao = dao;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(SearchSalesOrdersRequest request)
        {
            return new SearchSalesOrdersResponse()
            {
                Orders = dao.GetPendingSalesOrdersByText(request.SearchText, request.IsTrainingMode).ToArray()
            };
        }
    }
}
