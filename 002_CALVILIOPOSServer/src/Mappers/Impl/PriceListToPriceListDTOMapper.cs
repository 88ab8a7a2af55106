/*
 * Maps a price list to a DTO carrying just its Id and Name.
 */
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class PriceListToPriceListDTOMapper : IMapper<PriceList, PriceListDTO>
    {
        public PriceListDTO Map(PriceList source)
        {
            return new PriceListDTO
            {
                Id = source.Id,
                Name = source.Name,
            };
        }
    }
}
