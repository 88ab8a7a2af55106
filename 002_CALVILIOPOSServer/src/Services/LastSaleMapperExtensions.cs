using System.Linq;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Ordering;

namespace CALVILIO.POS.Server.Services
{
    public static class LastSaleMapperExtensions
    {
        /// <summary>
        /// The sale of a ticket kept by another document (a sales order): the amounts are those of the ticket's
        /// payments, and the ticket id stands in as the number with an empty series name.
        /// </summary>
        public static SaleDTO Map(this ILastSaleMapper mapper, Ticket ticket)
        {
            var payments = ticket.Payments.ToArray();
            return new SaleDTO
            {
                DocumentId = ticket.Id,
                NetAmount = payments.Sum(x => x.PaidAmount - x.ChangeAmount),
                PaidAmount = payments.Sum(x => x.PaidAmount),
                ChangeAmount = payments.Sum(x => x.ChangeAmount),
                SerialNumber = new SerialNumberDTO { Number = ticket.Id, SerieName = "" }
            };
        }
    }
}
