/*
 * Copies the summary fields of an open ticket into a TicketSummaryDTO used for listing.
 */
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Domain.Ordering;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class OpenTicketToTicketSummaryDTOMapper : IMapper<OpenTicket, TicketSummaryDTO>
    {
        public TicketSummaryDTO Map(OpenTicket source)
        {
            // A missing customer fiscal name becomes an empty string, so this DTO never carries
            // null there; the other fields are copied as they are.
            return new TicketSummaryDTO()
                       {
                           Id = source.Id,
                           PriceListName = source.PriceListName,
                           CreationDate = source.CreationDate,
                           OpenerUser = source.OpenerUser,
                           NetAmount = source.NetAmount,
                           CustomerFiscalName = source.CustomerFiscalName??string.Empty
                       };
        }
    }
}
