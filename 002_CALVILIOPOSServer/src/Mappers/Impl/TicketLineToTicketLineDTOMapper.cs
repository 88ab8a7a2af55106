/*
 * Maps a ticket line to its DTO. The sold product goes through the injected product mapper; the
 * quantity, amounts, discount fields, serial numbers and print state are copied as they stand on
 * the line.
 */
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Ordering;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class TicketLineToTicketLineDTOMapper : IMapper<TicketLine, TicketLineDTO>
    {
        private readonly IMapper<SoldProduct, SoldProductDTO> mapper;

        public TicketLineToTicketLineDTOMapper(IMapper<SoldProduct, SoldProductDTO> mapper)
        {
            this.mapper = mapper;
        }

        public TicketLineDTO Map(TicketLine source)
        {
            // Nothing is recalculated here. HasDiscountPercentage takes the line's HasDiscountRate
            // value. The applied code joins the offer code and the discount code into one string,
            // so offer code "OF2" with a null discount code gives "OF2".
            return new TicketLineDTO
                       {
                           Id = source.Id,
                           Product = mapper.Map(source.Product),
                           Quantity = source.Quantity,
                           UnitPrice = source.UnitPrice,
                           TotalAmount = source.TotalAmount,
                           SerialNumbers = source.SerialNumbers,
                           CashDiscount = source.CashDiscount,
                           CashDiscountRate = source.CashDiscountRate,
                           HasCashDiscount = source.HasCashDiscount,
                           DiscountPercentage = source.DiscountPercentage,
                           DiscountRate = source.DiscountRate,
                           DiscountPercentageInCash = source.DiscountPercentageInCash,
                           HasDiscountPercentage = source.HasDiscountRate,
                           HasBeenPrinted = source.HasBeenPrinted,
                           AppliedOfferOrDiscountCode = source.AppliedOffer.Code + source.AppliedDiscount.Code,
                           UserId = source.UserId
                       };
        }
    }
}
