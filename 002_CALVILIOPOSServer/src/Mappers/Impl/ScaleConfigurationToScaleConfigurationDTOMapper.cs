/*
 * Maps a scale configuration to its DTO. It copies the enabled flag and passes the serial port
 * settings to the injected serial-port mapper, so port fields are converted in one place.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using Bus.Sales.Restaurant.DTOs;
    using Domain.Restaurant;

    public class ScaleConfigurationToScaleConfigurationDTOMapper : IMapper<ScaleConfiguration, ScaleConfigurationDTO>
    {
        private readonly IMapper<SerialPortConfiguration, SerialPortConfigurationDTO> mapper;

        public ScaleConfigurationToScaleConfigurationDTOMapper(IMapper<SerialPortConfiguration, SerialPortConfigurationDTO> mapper)
        {
            // This is the only collaborator, and it is used once per Map call for PortConfig.
            this.mapper = mapper;
        }

        public ScaleConfigurationDTO Map(ScaleConfiguration source)
        {
            return new ScaleConfigurationDTO
                       {
                           PortConfig = this.mapper.Map(source.PortConfig),
                           ScaleEnabled = source.ScaleEnabled
                       };
        }
    }
}
