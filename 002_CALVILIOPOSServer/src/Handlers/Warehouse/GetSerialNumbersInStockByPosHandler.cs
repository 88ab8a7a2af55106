/*
 * Lists serial numbers in stock for one product at a point of sale. It loads the Pos by id and
 * passes its warehouse id, the product id and UpTo to the serial number movement DAO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Warehouse
{
    public class GetSerialNumbersInStockByPosHandler : AutoCommitMessageHandler<GetSerialNumbersInStockByPosRequest>
    {
        private readonly ISerialNumberMovementDAO dao;
        private readonly IPosRepository posRepository;

        public GetSerialNumbersInStockByPosHandler(ISerialNumberMovementDAO dao, IPosRepository posRepository)
        {
            this.dao = dao;
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(GetSerialNumbersInStockByPosRequest request)
        {
            Pos pos = posRepository.FindById(request.PosId);

            // The DAO result is returned as is, and UpTo is passed through untouched for the DAO
            // to interpret.
            return new GetSerialNumbersInStockByPosResponse
            {
                SerialNumbers = dao.GetSerialNumbersInStockProduct(pos.Warehouse.Id, request.ProductId, request.UpTo)
            };
        }
    }
}
