/*
 * Reports the cash amount currently held by one point of sale. Inside an explicitly opened
 * unit-of-work transaction, it loads the Pos by the request's PosId, copies its CurrentAmount into
 * the response, commits and returns.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Cashdrawer.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Sales.Cashdrawer
{
    public class GetCurrentAmountHandler : AbstractMessageHandler<GetCurrentAmountRequest>
    {
        private readonly IPosRepository posRepository;

        public GetCurrentAmountHandler(IPosRepository posRepository)
        {
            this.posRepository = posRepository;
        }

        public override AbstractMessage Handle(GetCurrentAmountRequest message)
        {
            using (var t = UnitOfWork.Current.BeginTransaction())
            {
                var pos = posRepository.FindById(message.PosId);
                var response = new GetCurrentAmountResponse
                                {
                                    Amount = pos.CurrentAmount
                                };
                // Commit runs only once the response has been built. If the lookup or the property
                // read throws, the using block is left without reaching it.
                t.Commit();
                return response;
            }
        }
    }
}
