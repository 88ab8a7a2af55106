/*
 * Copies a price list's Id, Name and TicketType into the list DTO used by the price list schedule
 * table.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
	public class PriceListToPriceListInListDTOMapper : IMapper<PriceList, PriceListInListDTO>
	{
		public PriceListInListDTO Map(PriceList source)
		{
			return new PriceListInListDTO
			       	{
			       		Id = source.Id,
			       		Name = source.Name,
			       		TicketType = source.TicketType
			       	};
		}
	}
}
