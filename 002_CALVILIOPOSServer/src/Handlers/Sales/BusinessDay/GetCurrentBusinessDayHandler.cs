/*
 * Returns the business day that a point of sale currently records, reading it inside a committed
 * transaction.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.BusinessDay.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Sales.BusinessDay
{
    public class GetCurrentBusinessDayHandler : AbstractMessageHandler<GetCurrentBusinessDayRequest>
    {
        private readonly IPosRepository posRepository;

        public GetCurrentBusinessDayHandler(IPosRepository posRepository)
        {
            this.posRepository = posRepository;
        }

        public override AbstractMessage Handle(GetCurrentBusinessDayRequest message)
        {
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var pos = posRepository.FindById(message.PosId);
                var response = new GetCurrentBusinessDayResponse
                {
                    BusinessDay = pos.BusinessDay,
                };
                
                transaction.Commit();
                // The response is built and the transaction committed before returning. Leaving
                // the using block then disposes the transaction.
                return response;
            }
        }
    }
}
