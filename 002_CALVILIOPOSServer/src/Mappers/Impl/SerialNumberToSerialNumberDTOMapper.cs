/*
 * Copies a serial number's number and series name into a SerialNumberDTO, field for field, with no
 * other conversion.
 */
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class SerialNumberToSerialNumberDTOMapper : IMapper<SerialNumber, SerialNumberDTO>
    {
        public SerialNumberDTO Map(SerialNumber source)
        {
            return new SerialNumberDTO
            {
                Number = source.Number,
                SerieName = source.SerieName
            };
        }
    }
}
