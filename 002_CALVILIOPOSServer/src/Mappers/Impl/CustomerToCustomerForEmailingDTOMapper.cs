/*
 * Reduces a customer to the three values a mailing keeps per recipient: email address, fiscal name
 * and id. Mailing code can then carry these fields instead of the whole customer.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using Bus.Mailing.DTOs;
    using Domain.Restaurant;

    public class CustomerToCustomerForEmailingDTOMapper : IMapper<Customer, CustomerForEmailingDTO>
    {
        public CustomerForEmailingDTO Map(Customer source)
        {
            return new CustomerForEmailingDTO
                       {
                           CustomerEmail = source.Email,
                           CustomerFiscalName = source.FiscalName,
                           CustomerId = source.Id
                       };
        }
    }
}
