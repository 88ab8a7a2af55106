/*
 * Looks up one pending sales order by the request's order id through the sales order DAO. The
 * result goes unchanged into the response, and the transaction is left to the
 * AutoCommitMessageHandler base.
 */
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetPendingSalesOrderByIdHandler : AutoCommitMessageHandler<GetPendingSalesOrderByIdRequest>
    {
        private readonly ISalesOrderDAO dao;

        public GetPendingSalesOrderByIdHandler(ISalesOrderDAO dao)
        {
            this.dao = dao;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(GetPendingSalesOrderByIdRequest request)
        {
            return new GetPendingSalesOrderByIdResponse { Order = dao.GetPendingSalesOrderById(request.OrderId) };
        }
    }
}
