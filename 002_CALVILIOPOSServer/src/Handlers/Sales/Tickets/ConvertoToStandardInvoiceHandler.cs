/*
 * Converts an existing basic invoice into a standard invoice for a named customer and returns the
 * new sale mapped for the client. Process loads the basic invoice, point of sale and user, then
 * subscribes to printer-failure and invoice-created events. It then resolves the customer's tax id
 * through GetCustomer, builds the conversion parameters and lets Invoice.ConvertToStandard produce
 * the new document. The invoice-created subscription feeds AuditInvoiceCreated, which records the
 * result under the first ticket of the new document. That record is a refund event when the
 * created document is a refund type and an invoice event otherwise.
 */
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Exceptions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using System.Linq;
using CALVILIO.POS.Domain.Security;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class ConvertoToStandardInvoiceHandler : AutoCommitMessageHandler<ConvertToStandardInvoiceRequest>
    {
        readonly ILastSaleMapper saleMapper;
        readonly IAuditEventDAO auditory;
        readonly IInvoiceRepository invoiceRepository;
        readonly IDeliveryNoteRepository deliveryNoteRepository;
        readonly IPosRepository posRepository;
        readonly IUserRepository userRepository;
        readonly IMapper<Bus.Sales.Tickets.DTOs.BuyerCustomerDTO, BuyerCustomer> customerMapper;
        readonly ISystemSettingsDAO settingsDAO;
        readonly ICostPriceCalculator costPriceCalculator;
        readonly ICustomerRepository customerRepository;

        public ConvertoToStandardInvoiceHandler(IInvoiceRepository invoiceRepository, IAuditEventDAO auditory, 
            ILastSaleMapper saleMapper, 
            IMapper<Bus.Sales.Tickets.DTOs.BuyerCustomerDTO, BuyerCustomer> customerMapper,
            ISystemSettingsDAO settingsDAO, IDeliveryNoteRepository deliveryNoteRepository,
            IPosRepository posRepository, IUserRepository userRepository, ICostPriceCalculator costPriceCalculator,
            ICustomerRepository customerRepository)
        {
            this.settingsDAO = settingsDAO;
            this.userRepository = userRepository;
            this.costPriceCalculator = costPriceCalculator;
            this.customerRepository = customerRepository;
            this.posRepository = posRepository;
            this.deliveryNoteRepository = deliveryNoteRepository;
            this.saleMapper = saleMapper;
            this.customerMapper = customerMapper;
            this.auditory = auditory;
            this.invoiceRepository = invoiceRepository;
        }

        /// <summary>
        /// Event handlers are registered before the conversion runs, so any printer-failure or
        /// invoice-created events raised while it runs reach them.
        /// </summary>
        protected override AbstractMessage Process(ConvertToStandardInvoiceRequest request)
        {
            var basicInvoice = invoiceRepository.FindById(request.BasicInvoiceId);
            var pos = posRepository.FindById(request.PosId);
            var user = userRepository.FindById(request.UserId);

            this.On<PrinterFailedEvent>(x =>
            {
                this.FailWith<PrintError>(e =>
                {
                    e.Message = x.ErrorMessage;
                });
            });

            // The closure captures basicInvoice so the audit text can name the document that was
            // converted.
            this.On<InvoiceCreatedEvent>(x =>
            {
                AuditInvoiceCreated(request, x.Invoice, basicInvoice);
            });

            // GetCustomer runs before the conversion, so a customer with no usable tax id stops
            // the request with an exception before any new invoice is built.
            ConvertToStandardParams parameters = ConvertToStandardParams(basicInvoice, GetCustomer(request.Customer),
                pos, user);

            var newInvoice = Invoice.ConvertToStandard(parameters,
                basicInvoice);

            return new ConvertToStandardInvoiceResponse
            {
                Sale = saleMapper.Map(newInvoice)
            };
        }

        /// <summary>
        /// A standard invoice needs the buyer's tax id (Cif). If the DTO carries one, it is used as
        /// sent. If it is blank, the stored customer with the same Id is looked up and its Cif is
        /// copied into the DTO before mapping.
        /// </summary>
        BuyerCustomer GetCustomer(Bus.Sales.Tickets.DTOs.BuyerCustomerDTO customer)
        {
            if (string.IsNullOrEmpty(customer.Cif))
            {
                var databaseCustomer = customerRepository.FindById(customer.Id);
                // Both the request and the stored record lack a Cif, so the conversion is refused
                // with a localized InvalidCustomerCifException.
                if (string.IsNullOrEmpty(databaseCustomer.Cif))
                {
                    throw new InvalidCustomerCifException(
                        Localize.Text(Res.Msg.MSG_INVALID_CUSTOMER_CIF_TO_CREATE_STANDARD_INVOICE));
                }

                // This writes into the request's DTO itself, so the filled-in Cif is what
                // customerMapper sees.
                customer.Cif = databaseCustomer.Cif;
            }
            var buyerCustomer = customerMapper.Map(customer);
            return buyerCustomer;
        }

        void AuditInvoiceCreated(AbstractMessage message, Invoice invoice, Invoice originalInvoice)
        {
            // Audit events are keyed by ticket id. First throws if the new invoice reports no
            // tickets.
            var ticketId = invoice.GetTicketIds().First();

            // The conversion can yield a refund-type document. In that case it is audited as
            // RefundCreated, using the convert-to-standard refund message, rather than as
            // InvoiceCreated.
            if (invoice.Type.IsRefund())
            {
                auditory.Register(Audit
                    .Event(Bus.Security.DTOs.AuditEventType.RefundCreated, message, ticketId)
                    .Text(Res.Msg.MSG_REFUND_CREATE_TO_CONVERT_TO_STANDARD_INVOICE, Audit.String(invoice), Audit.String(originalInvoice))
                    .Details(Audit.Details(invoice.Payments)));
            }
            else
            {
                auditory.Register(Audit
                    .Event(Bus.Security.DTOs.AuditEventType.InvoiceCreated, message, ticketId)
                    .Text(Res.Msg.MSG_INVOICE_CONVERTED_TO_STANDARD, Audit.String(invoice), Audit.String(originalInvoice))
                    .Details(Audit.Details(invoice.Payments)));
            }
        }
    }
}
