/*
 * Returns the action display profile of the requesting point of sale, split into its quick, common
 * and other action lists.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetCurrentDisplayProfileHandler : AutoCommitMessageHandler<GetCurrentActionDisplayProfileRequest>
    {
        private readonly IPosRepository posRepository;
        public GetCurrentDisplayProfileHandler(IPosRepository posRepository)
        {
            this.posRepository = posRepository;
        }

        protected override AbstractMessage Process(GetCurrentActionDisplayProfileRequest request)
        {
            Pos pos = posRepository.FindById(request.PosId);

            // ToArray copies each of the three profile collections into a new array in their
            // current order, so the response does not hold the domain collections themselves.
            return new GetCurrentActionDisplayProfileResponse
            {
                Profile = new CurrentActionDisplayProfileDTO
                {
                    QuickActions = pos.ActionDisplayProfile.QuickActions.ToArray(),
                    CommonActions = pos.ActionDisplayProfile.CommonActions.ToArray(),
                    OtherActions = pos.ActionDisplayProfile.OtherActions.ToArray()
                }
            };
        }
    }
}
