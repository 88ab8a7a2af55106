/*
 * Copies the six serial port settings one to one into the DTO: baud rate, data bits, handshake,
 * parity, port name and stop bits. Nothing is converted or checked. The scale configuration mapper
 * takes an IMapper of these two types to fill its PortConfig.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using Bus.Sales.Restaurant.DTOs;
    using Domain.Restaurant;

    public class SerialPortConfigurationToSerialPortConfigurationDTOMapper : IMapper<SerialPortConfiguration, SerialPortConfigurationDTO>
    {
        public SerialPortConfigurationDTO Map(SerialPortConfiguration source)
        {
            return new SerialPortConfigurationDTO
                       {
                           BaudRate = source.BaudRate,
                           DataBits = source.DataBits,
                           Handshake = source.Handshake,
                           Parity = source.Parity,
                           PortName = source.PortName,
                           StopBits = source.StopBits
                       };
        }
    }
}
