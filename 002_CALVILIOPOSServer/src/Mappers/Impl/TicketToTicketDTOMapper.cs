/*
 * Assembles the full TicketDTO for a ticket. It combines values copied from the ticket with the
 * output of five injected mappers, covering lines, price list, customer, payments and offers.
 * Totals come from the ticket's Amount breakdown and its payments. Whether VAT is included is
 * derived from the price list's ticket type.
 */
using System.Linq;
using CALVILIO.POS.Bus.Sales;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Common.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class TicketToTicketDTOMapper : IMapper<Ticket, TicketDTO>
    {
        private readonly IMapper<PriceList, PriceListDTO> priceListMapper;
        private readonly IMapper<TicketLine, TicketLineDTO> lineMapper;
        private readonly IMapper<DocumentPayment, DocumentPaymentDTO> documentMapper;
        private readonly IMapper<Offer, OfferInListDTO> offerMapper;
        private readonly IMapper<BuyerCustomer, BuyerCustomerDTO> customerMapper;

        public TicketToTicketDTOMapper(IMapper<TicketLine, TicketLineDTO> lineMapper, 
            IMapper<BuyerCustomer, BuyerCustomerDTO> customerMapper, 
            IMapper<PriceList, PriceListDTO> priceListMapper, 
            IMapper<DocumentPayment, DocumentPaymentDTO> documentMapper,
            IMapper<Offer, OfferInListDTO> offerMapper)
        {
            this.priceListMapper = priceListMapper;
            this.documentMapper = documentMapper;
            this.offerMapper = offerMapper;
            this.customerMapper = customerMapper;
            this.lineMapper = lineMapper;
        }

        public TicketDTO Map(Ticket source)
        {
            // The query is deferred: lineMapper runs for each line only when ToArray is called
            // while the DTO is built.
            var lines = from l in source.Lines
                        select lineMapper.Map(l);

            // TotalAmount, NetAmount and SurchargeAmount come from source.Amount, and
            // PrepaidAmount comes from the payments total. VatIncluded is true only when the price
            // list's ticket type is VatIncluded. A ticket with no customer gets a new, empty
            // BuyerCustomerDTO instead of null. Lines, payments and offers all end up as arrays.
            return new TicketDTO
                       {
                           CashDiscount = source.CashDiscount,
                           DiscountPercentage = source.DiscountPercentage,
                           DiscountPercentageInCash = source.DiscountPercentageInCash,
                           Id = source.Id,
                           IsEmpty = source.IsEmpty,
                           Lines = lines.ToArray(),
                           PriceList = priceListMapper.Map(source.PriceList),
                           IsFrozen = source.IsFrozen,
                           TotalAmount = source.Amount.Total,
                           DiscountRate = source.DiscountRate,
                           VatIncluded = source.PriceList.TicketType == TicketType.VatIncluded,
                           BusinessDay = source.BusinessDay,
                           IsInUse = source.IsInUse,
                           NetAmount = source.Amount.Net,
                           SurchargeAmount = source.Amount.Surcharge,
                           PendingAmount = source.PendingAmount,
                           PrepaidAmount = source.Payments.Amount,
                           Customer = (source.Customer != null) ? customerMapper.Map(source.Customer) : new BuyerCustomerDTO(),
                           DocumentPayments = (from x in source.Payments select documentMapper.Map(x)).ToArray(),
                           Offers = source.Offers.Select(offerMapper.Map).ToArray()

                       };
        }
    }
}
