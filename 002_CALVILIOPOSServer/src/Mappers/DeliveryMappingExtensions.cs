using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers
{
    public static class DeliveryMappingExtensions
    {
        // No delivery address sent: the order is collected at the shop.
        public static Address MapToDomain(this AddressDTO delivery)
        {
            return delivery == null ? null : new Address(delivery.Street, delivery.City, delivery.Region, delivery.ZipCode);
        }
    }
}
