/*
 * Copies street, city, region and zip code into a new AddressDTO. A null Address yields an empty
 * DTO instead of failing.
 */
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class AddressToAddressDTOMapper : IMapper<Address, AddressDTO>
    {
        public AddressDTO Map(Address source)
        {
            return source != null
                ? new AddressDTO { City = source.City, Region = source.Region, Street = source.Street, ZipCode = source.ZipCode }
                : new AddressDTO();
        }
    }
}
