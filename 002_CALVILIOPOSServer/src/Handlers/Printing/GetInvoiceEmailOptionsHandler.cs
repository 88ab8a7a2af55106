using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class GetInvoiceEmailOptionsHandler : AutoCommitMessageHandler<GetInvoiceEmailOptionsRequest>
    {
        private readonly IPrintTemplateRepository templateRepository;
        private readonly IMapper<PrintTemplate, PrintTemplateInListDTO> mapper;
        private readonly ICompanyRepository companyRepository;
        private readonly ICustomerRepository customerRepository;
        private readonly IInvoiceRepository invoiceRepository;

        public GetInvoiceEmailOptionsHandler(IInvoiceRepository invoiceRepository, ICustomerRepository customerRepository,
            IPrintTemplateRepository templateRepository, IMapper<PrintTemplate, PrintTemplateInListDTO> mapper, ICompanyRepository companyRepository)
        {
            this.invoiceRepository = invoiceRepository;
            this.customerRepository = customerRepository;
            this.templateRepository = templateRepository;
            this.mapper = mapper;
            this.companyRepository = companyRepository;
        }
        
        protected override AbstractMessage Process(GetInvoiceEmailOptionsRequest message)
        {
            // Cae el request y la respuesta se hace antes de devolver el control al caller
            // para que no tenga problemas de lazy-load

            var invoice = invoiceRepository.FindById(message.InvoiceId);
            // The company supplies the fiscal name used in the mail body.
            var company = this.companyRepository.Get();

            // evento para emvio de mail a cliente desde el pos.. Pantalla 'Mail Options'
            // se retorna un dto con datos del invoice como el email, nro, etc. Para uso en la pantalla de Email

            // optenemos el email del cliente relacionado con este invoice

            string email = string.Empty;
            // With no customer, or a customer Id of 0, the email stays empty. Otherwise the
            // customer is loaded from its own repository to read the address.
            if (invoice.Customer != null && invoice.Customer.Id != 0)
            {
                Domain.Restaurant.Customer customer = this.customerRepository.FindById(invoice.Customer.Id);
                email = customer.Email;
            }

            // Only RDL templates are offered for e-mail. The first one is preselected, or none
            // when the list is empty.
            var templates = this.templateRepository.FindAll<RdlTemplate>().Select(mapper.Map).ToArray();

            // Subject and body both carry the invoice serial number, and the body also carries the
            // company's fiscal name. Everything is built inside the transaction, before control
            // returns to the caller.
            return new GetInvoiceEmailOptionsResponse()
            {
                Options = new InvoiceEmailOptionsDTO
                {
                    Email = email,
                    InvoiceId = invoice.Id,
                    Body = Localize.Text(Msg.MSG_INVOICE_EMAIL_BODY, invoice.SerialNumber, company.FiscalName),
                    Subject = Localize.Text(Msg.MSG_INVOICE_EMAIL_SUBJECT, invoice.SerialNumber),
                    ExistingTemplates = templates,
                    Template = templates.FirstOrDefault()
                }
            };
        }
    }
}
