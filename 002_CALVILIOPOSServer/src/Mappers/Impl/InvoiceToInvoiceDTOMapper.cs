/*
 * Maps an invoice to its transfer DTO. The serial number and the customer are mapped by the
 * injected mappers, and the rest is copied or derived from the invoice.
 */
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl {
    public class InvoiceToInvoiceDTOMapper : IMapper<Invoice, InvoiceDTO> {
        private readonly IMapper<SerialNumber, SerialNumberDTO> serialMapper;
        private readonly IMapper<BuyerCustomer, BuyerCustomerDTO> customerMapper;

        public InvoiceToInvoiceDTOMapper(
            IMapper<SerialNumber, SerialNumberDTO> serialMapper,
            IMapper<BuyerCustomer, BuyerCustomerDTO> customerMapper) {
            this.serialMapper = serialMapper;
            this.customerMapper = customerMapper;
        }

        /// <summary>
        /// An invoice without a customer gets an empty BuyerCustomerDTO instead of null. IsRefund
        /// is not stored separately; it is derived from the invoice type, so it always agrees with
        /// Type.
        /// </summary>
        public InvoiceDTO Map(Invoice source)
        {
            return new InvoiceDTO
                       {
                           Id = source.Id,
                           Type = source.Type,
                           SerialNumber = serialMapper.Map(source.SerialNumber),
                           Customer = source.Customer != null ?
                            customerMapper.Map(source.Customer) :
                                new BuyerCustomerDTO(),
                           NetAmount = source.Amount.Net,
                           BusinessDay = source.BusinessDay,
                           ContentType = source.ContentType,
                           IsRefund = source.Type.IsRefund(),
                           LastPaymentsAmount = source.LastPaymentsAmount
                       };
        }
    }
}
