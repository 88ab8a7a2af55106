/*
 * Returns the sales orders still pending for the products given in the request. The request's
 * product list goes straight to the sales-order DAO, and the result is copied into an array on the
 * response. The handler itself does no filtering.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using System.Linq;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.SalesOrder
{
    public class GetPendingSalesOrdersByProductHandler : AutoCommitMessageHandler<GetPendingSalesOrdersByProductRequest>
    {
        private readonly ISalesOrderDAO dao;

        public GetPendingSalesOrdersByProductHandler(ISalesOrderDAO dao)
        {
            this.dao = dao;
        }

        protected override AbstractMessage Process(GetPendingSalesOrdersByProductRequest request)
        {
           return new GetPendingSalesOrdersByProductResponse
           {
               SalesOrders = dao.GetPendingSalesOrdersByProduct(request.Products).ToArray()
           };
        }
    }
}
