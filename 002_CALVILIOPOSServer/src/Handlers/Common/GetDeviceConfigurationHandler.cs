/*
 * Answers a device's configuration request by combining the point-of-sale record for the request's
 * PosId with server-wide settings. It derives from AutoCommitMessageHandler, so Process runs
 * inside a transaction on the current unit of work, and that transaction is committed once the
 * response is built.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Handlers.Common
{
    public class GetDeviceConfigurationHandler : AutoCommitMessageHandler<GetDeviceConfigurationRequest>
    {
        private readonly IPosRepository posRepository;
        private readonly IObjectPersister<ServerSettings> settingsStore;
        private readonly IMapper<CustomerDisplayConfiguration, CustomerDisplayConfigurationDTO> displayConfigurationMapper;

        public GetDeviceConfigurationHandler(IPosRepository posRepository, IMapper<CustomerDisplayConfiguration, CustomerDisplayConfigurationDTO> displayConfigurationMapper, IObjectPersister<ServerSettings> settingsStore)
        {
            this.posRepository = posRepository;
            this.displayConfigurationMapper = displayConfigurationMapper;
            this.settingsStore = settingsStore;
        }

        protected override AbstractMessage Process(GetDeviceConfigurationRequest request)
        {
            var settings = settingsStore.Load();
            Domain.Restaurant.Pos pos = posRepository.FindById(request.PosId);
            // UseScale is true only when the POS has a scale configuration and that configuration
            // is enabled. A missing configuration gives false rather than an error. ScaleType
            // comes from the loaded server settings and not from the POS.
            return new GetDeviceConfigurationResponse()
            {
                CustomerDisplayConfiguration = displayConfigurationMapper.Map(pos.CustomerDisplayConfiguration),
                UseCashControl = pos.UseCashControl,
                UseScale = pos.ScaleConfiguration != null && pos.ScaleConfiguration.ScaleEnabled,
                ScaleType = settings.ScaleType
            };
        }
    }
}
