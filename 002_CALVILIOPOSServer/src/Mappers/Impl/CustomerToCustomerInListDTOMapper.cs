/*
 * Produces the compact row shown in customer lists, with contact person, fiscal and business
 * names, Cif, telephone, email and the mailing flag. Unlike the edition mapper, it uses no
 * repositories and no nested mappers, so each customer costs only a field copy.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using Bus.SystemManagement.DTOs;
    using Domain.Restaurant;

    public class CustomerToCustomerInListDTOMapper : IMapper<Customer, CustomerInListDTO>
    {
        public CustomerInListDTO Map(Customer source)
        {
            return new CustomerInListDTO
                       {
                           ContactPerson = source.ContactPerson,
                           FiscalName = source.FiscalName,
                           Id = source.Id,
                           Telephone = source.Telephone,
                           BusinessName = source.BusinessName,
                           Cif = source.Cif,
                           SendMailing = source.SendMailing,
                           Email = source.Email,
                       };
        }
    }
}
