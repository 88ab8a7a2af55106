/*
 * Reopens an invoice. The refund's type and serie follow the invoice's type and the request's
 * training flag, and the refund's payments mirror the invoice's own. Invoice.Reopen then receives
 * the refund parameters, the invoice, whether the invoice already has refunds, and a new ticket
 * for the till and user. Missing cost prices on the ticket's lines are filled before the unit of
 * work is flushed.
 */
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class ReopenInvoiceHandler
    {
        /// <summary>
        /// Takes an invoice back for changes: a refund of its kind (standard or basic, training or not) gives back
        /// all it billed and all that was paid for it, and a new open ticket takes over its lines.
        /// </summary>
        protected override AbstractMessage Process(ReopenInvoiceRequest request)
        {
            On<InvoiceCreatedEvent>(x => AuditInvoiceCreated(request, x.Invoice));

            var invoice = invoiceRepository.FindById(request.InvoiceId);
            if (invoice == null)
                throw new DomainException(string.Format("Invoice not found: {0}", request.InvoiceId));
            var settings = settingsDAO.Load();
            // Only a StandardInvoice gets a standard refund; every other type gets a basic one.
            var standard = invoice.Type == DocumentType.StandardInvoice;
            // The training serie is chosen by the request's flag, not by the serie the invoice was
            // numbered in.
            var serie = standard
                ? (request.IsTrainingMode ? settings.TrainingStandardRefundSerie : settings.StandardRefundSerie)
                : (request.IsTrainingMode ? settings.TrainingBasicRefundSerie : settings.BasicRefundSerie);
            var pos = posRepository.FindById(request.PosId);
            var user = userRepository.FindById(request.UserId);
            // Each payment becomes change minus paid, which is the net amount taken with its sign
            // turned. For example, 50.00 paid with 5.20 change gives -44.80.
            var payments = invoice.AllPayments
                .Select(p => new CollectAmount(p.Method, p.ChangeAmount - p.PaidAmount, p.ExtraInformation)).ToArray();
            var parameters = new CreateRefundParams(standard ? DocumentType.StandardRefund : DocumentType.BasicRefund, serie.Next,
                    pos.BusinessDay ?? SystemTime.Today(), pos, user, payments)
                .SaveUsing(invoiceRepository.Add);

            var ticket = ticketRepository.CreateFor(pos, user);
            // The lookup only tells Reopen whether any refund of this invoice exists; how many
            // there are does not matter.
            Invoice.Reopen(parameters, invoice, invoiceRepository.FindRefundsOf(invoice).Any(), ticket);
            foreach (var line in ticket.Lines.Where(l => l.UnitCostPrice == null))
                line.UnitCostPrice = costPriceCalculator.GetPrecomputedCostPrice(line.Product.ProductId);
            UnitOfWork.Current.Flush();
            return new ReopenInvoiceResponse { Ticket = mapper.Map(ticket) };
        }
    }
}
