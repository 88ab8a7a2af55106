/*
 * Returns the sales orders between the request's FromBusinessDay and ToBusinessDay, as fetched by
 * the sales-order DAO. The handler adds no filtering of its own and only materializes the result
 * into an array for the response.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.SalesOrder
{
    public class GetSalesOrdersByBusinessDayHandler:AutoCommitMessageHandler<GetSalesOrdersByBusinessDayRequest>
    {
        private readonly ISalesOrderDAO dao;

        public GetSalesOrdersByBusinessDayHandler(ISalesOrderDAO dao)
        {
            this.dao = dao;
        }

        protected override AbstractMessage Process(GetSalesOrdersByBusinessDayRequest request)
        {
            return new GetSalesOrdersByBusinessDayResponse
                       {
                           SalesOrders = dao.GetSalesOrdersBetween(request.FromBusinessDay, request.ToBusinessDay).ToArray()
                       };
        }
    }
}
