/*
 * Lists serial numbers in stock for one product in a warehouse. It passes the request's warehouse
 * id, product id and UpTo to the serial number movement DAO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Warehouse
{
    public class GetSerialNumbersInStockByWarehouseHandler : AutoCommitMessageHandler<GetSerialNumbersInStockByWarehouseRequest>
    {
        private readonly ISerialNumberMovementDAO dao;

        public GetSerialNumbersInStockByWarehouseHandler(ISerialNumberMovementDAO dao)
        {
            this.dao = dao;
        }

        protected override AbstractMessage Process(GetSerialNumbersInStockByWarehouseRequest request)
        {
            // There is no Pos lookup, unlike the by-POS handler, and the DAO result is returned
            // without conversion.
            return new GetSerialNumbersInStockByWarehouseResponse
            {
                SerialNumbers = dao.GetSerialNumbersInStockProduct(request.WarehouseId, request.ProductId, request.UpTo)
            };
        }
    }
}
