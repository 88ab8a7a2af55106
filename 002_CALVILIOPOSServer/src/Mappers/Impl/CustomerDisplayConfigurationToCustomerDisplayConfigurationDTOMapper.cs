/*
 * Builds a customer display configuration DTO by copying the enabled flag and delegating the
 * serial port settings to the injected mapper.
 */
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class CustomerDisplayConfigurationToCustomerDisplayConfigurationDTOMapper : IMapper<CustomerDisplayConfiguration, CustomerDisplayConfigurationDTO>
    {
        readonly IMapper<SerialPortConfiguration, SerialPortConfigurationDTO> mapper;

        public CustomerDisplayConfigurationToCustomerDisplayConfigurationDTOMapper(IMapper<SerialPortConfiguration, SerialPortConfigurationDTO> mapper)
        {
            this.mapper = mapper;
        }

        /// <summary>
        /// PortConfig goes through the serial port mapper, while DisplayEnabled is copied directly.
        /// </summary>
        public CustomerDisplayConfigurationDTO Map(CustomerDisplayConfiguration source)
        {
            return new CustomerDisplayConfigurationDTO
            {
                PortConfig = mapper.Map(source.PortConfig),
                DisplayEnabled = source.DisplayEnabled,
            };
        }
    }
}
