/*
 * Supplies the defaults for opening a business day: the business day of the current system
 * close-out, if there is one, and the requesting point of sale's current amount as the suggested
 * initial amount.
 */
using System;
using CALVILIO.Common.DBC;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.BusinessDay.DTOs;
using CALVILIO.POS.Bus.Sales.BusinessDay.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Sales.BusinessDay
{
    public class GetOpenDayParamsHandler : AutoCommitMessageHandler<GetOpenDayParamsRequest>
    {
        private readonly ISystemCloseOutRepository systemCloseOutRepository;
        private readonly IPosRepository posRepository;

        public GetOpenDayParamsHandler(ISystemCloseOutRepository systemCloseOutRepository, IPosRepository posRepository)
        {
            this.systemCloseOutRepository = systemCloseOutRepository;
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(GetOpenDayParamsRequest request)
        {
            var systemCloseOut = systemCloseOutRepository.GetCurrent();
            var pos = posRepository.FindById(request.PosId);

            // The check on the point of sale runs before pos.CurrentAmount is read below.
            Check.Ensure(pos != null, "No se puede intentar iniciar día con un Pos que está eliminado");
            
            // SystemBusinessDay is null when GetCurrent returns no close-out; otherwise it carries
            // that close-out's BusinessDay.
            return new GetOpenDayParamsResponse
            {
                Params = new OpenDayParamsDTO
                {
                    SystemBusinessDay = systemCloseOut == null ? null : (DateTime?)systemCloseOut.BusinessDay, 
                    DefaultInitialAmount = pos.CurrentAmount
                }
            };
        }
    }
}
