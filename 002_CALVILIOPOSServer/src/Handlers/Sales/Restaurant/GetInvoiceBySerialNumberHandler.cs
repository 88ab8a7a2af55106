/*
 * Looks up an invoice by series, number and invoice profile and returns it as an InvoiceDTO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetInvoiceBySerialNumberHandler : AutoCommitMessageHandler<GetInvoiceBySerialNumberRequest>
    {
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IMapper<Domain.Documents.Invoice, InvoiceDTO> mapper;

        public GetInvoiceBySerialNumberHandler(IInvoiceRepository invoiceRepository, IMapper<Domain.Documents.Invoice, InvoiceDTO> mapper)
        {
            this.invoiceRepository = invoiceRepository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetInvoiceBySerialNumberRequest request)
        {
            var invoice = invoiceRepository.FindBySerialNumber(request.Serie, request.Number, request.InvoiceProfile);
            // A null result becomes a new empty InvoiceDTO instead of null, so the caller has to
            // recognise a missing invoice by the contents of that object.
            var invoiceDto = invoice == null ? new InvoiceDTO() : mapper.Map(invoice);
            return new GetInvoiceBySerialNumberResponse
                {
                    Invoice = invoiceDto
                };
        }
    }
}
