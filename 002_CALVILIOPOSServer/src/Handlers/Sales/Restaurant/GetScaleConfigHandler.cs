/*
 * Returns the scale configuration of one point of sale. The Pos is loaded by the request's PosId,
 * and its ScaleConfiguration is converted to a DTO by the injected mapper.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetScaleConfigHandler : AutoCommitMessageHandler<GetScaleConfigRequest>
    {
        private readonly IPosRepository posRepository;
        private readonly IMapper<ScaleConfiguration, ScaleConfigurationDTO> mapper;

        public GetScaleConfigHandler(IPosRepository posRepository, IMapper<ScaleConfiguration, ScaleConfigurationDTO> mapper)
        {
            this.posRepository = posRepository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetScaleConfigRequest request)
        {
            var pos = posRepository.FindById(request.PosId);
            // Only the mapped scale configuration is placed in the response; no other Pos data is
            // returned by this handler.
            return new GetScaleConfigResponse
                       {
                           Config = mapper.Map(pos.ScaleConfiguration)
                       };
        }
    }
}
