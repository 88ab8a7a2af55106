/*
 * Emails an invoice as a PDF attachment. Process loads the template and invoice named by the
 * request options, builds a PDF print job, renders its preview and passes a mail message to the
 * email sender. A successful send is audited against the invoice's first ticket id. Exceptions
 * raised inside the try block are logged and returned as the response's error text instead of
 * propagating, while failures in the lookups before it are not caught here.
 */
using System;
using System.IO;
using System.Linq;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Common.Printing;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using NHibernate.Linq;
using log4net;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class SendInvoiceEmailHandler : AutoCommitMessageHandler<SendInvoiceEmailRequest>
    {
        private readonly IPrintJobFactory printJobFactory;
        private readonly IPrintTemplateRepository templateRepository;
        private readonly IInvoiceRepository invoiceRepository;
        private readonly IEmailSender emailSender;
        private readonly ILog log;
        private readonly IAuditEventDAO auditory;

        public SendInvoiceEmailHandler(
            IPrintJobFactory printJobFactory,
            IPrintTemplateRepository templateRepository,
            IInvoiceRepository invoiceRepository,
            IEmailSender emailSender,
            ILog log,
            IAuditEventDAO auditory)
        {
            this.printJobFactory = printJobFactory;
            this.templateRepository = templateRepository;
            this.invoiceRepository = invoiceRepository;
            this.emailSender = emailSender;
            this.log = log;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(SendInvoiceEmailRequest message)
        {
            var options = message.Options;
            var template = this.templateRepository.FindById(options.Template.Id);
            var invoice = this.invoiceRepository.FindById(options.InvoiceId);

            var previewType = RdlPrintPreviewType.PrintTicket;
            // The job is created under the "PDF" key and cast to RdlPrintJob. The preview type
            // must be set before GetPrintPreview is called so that the ticket layout is rendered.
            var job = this.printJobFactory.CreatePrintJob("PDF", template, invoice).As<RdlPrintJob>();
            job.PrintPreviewType = previewType;

            var response = new SendInvoiceEmailResponse();

            try
            {
                // Rendering happens inside the try block, so a rendering failure is reported
                // through the response like a sending failure.
                var preview = job.GetPrintPreview().As<PdfPrintPreview>();
                this.Send(invoice, options, preview);
                // The audit runs only after Send returns. First throws if the invoice has no
                // ticket ids, and that exception is caught below and reported as the error.
                this.auditory.Register(CALVILIO.POS.Server.Services.Audit
                    .Event(AuditEventType.SendInvoiceEmail, message, invoice.GetTicketIds().First())
                    .Text(CALVILIO.POS.Common.Localization.Res.Msg.MSG_INVOICE_SEND_EMAIL, invoice.SerialNumber, options.Email));
            }
            catch (Exception ex)
            {
                this.log.Error("No se ha podido enviar la factura {0} a {1}".F(invoice.SerialNumber, options.Email), ex);
                // Only the exception message reaches the caller; the full exception goes to the
                // log.
                response.Result.Error = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Builds a message with a single recipient and one attachment named from the invoice
        /// serial number, so serial "A-0042" gives "A-0042.pdf", with the rendered PDF bytes as its
        /// content.
        /// </summary>
        private void Send(Invoice invoice, InvoiceEmailOptionsDTO options, PdfPrintPreview preview)
        {
            var mail = new System.Net.Mail.MailMessage()
            {
                Subject = options.Subject,
                Body = options.Body
            };

            mail.To.Add(options.Email);

            mail.Attachments.Add(new System.Net.Mail.Attachment(new MemoryStream(preview.Content), "{0}.pdf".F(invoice.SerialNumber)));

            this.emailSender.Send(mail);
        }
    }
}
