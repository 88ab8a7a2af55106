namespace CALVILIO.POS.Domain.Ordering
{
    public static class TicketExtensions
    {
        /// <summary>A line with no lot and no serial numbers, not merged with an equal line.</summary>
        public static TicketLine AddLine(this Ticket ticket, int userId, int warehouseId, SoldProduct product, decimal quantity)
        {
            return ticket.AddLine(userId, warehouseId, product, quantity, null, null, false);
        }
    }
}
