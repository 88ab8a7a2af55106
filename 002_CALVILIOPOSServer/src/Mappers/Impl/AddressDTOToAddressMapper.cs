/*
 * Builds a domain Address from an AddressDTO, trimming the street, city, region and zip code
 * before constructing it.
 */
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class AddressDTOToAddressMapper : IMapper<AddressDTO, Address>
    {
        public Address Map(AddressDTO source)
        {
            return new Address(source.Street.Trim(), source.City.Trim(), source.Region.Trim(), source.ZipCode.Trim());
        }
    }
}
