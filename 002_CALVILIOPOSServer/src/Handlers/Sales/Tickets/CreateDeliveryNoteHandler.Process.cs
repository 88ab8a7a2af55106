/*
 * Turns an open ticket that has a customer into a delivery note. It checks the ticket and fills
 * missing cost prices on its lines. It then picks the serie for the mode and hands the mapped
 * payments, the prepay amount and the notes to DeliveryNote.Create. The note that comes back is
 * mapped into the response.
 */
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class CreateDeliveryNoteHandler
    {
        /// <summary>
        /// Closes an open ticket of a customer as a delivery note, numbered in the (training) delivery note serie,
        /// with what was paid in advance; lines without a cost price get the product's current one.
        /// </summary>
        protected override AbstractMessage Process(CreateDeliveryNoteRequest request)
        {
            On<PrinterFailedEvent>(FailOnPrinterError);
            On<DeliveryNoteCreatedEvent>(x => AuditDeliveryNoteCreated(request, x.DeliveryNote));

            // Null payments become an empty array written back into the request. Both
            // paymentsMapper and saleMapper, which also receives the request, then get an array
            // rather than null.
            request.Payments = request.Payments ?? new PaymentDTO[0];
            var ticket = ticketRepository.GetForModification(request.TicketId);
            if (ticket == null || ticket.IsFrozen)
                throw new DomainException(string.Format("The ticket {0} is closed or does not exist", request.TicketId));
            if (ticket.Customer == null)
                throw new DomainException(string.Format("The ticket {0} has no customer to deliver to", request.TicketId));
            // Cost prices are filled on the ticket's own lines before the note is created from the
            // ticket.
            foreach (var line in ticket.Lines.Where(l => l.UnitCostPrice == null))
                line.UnitCostPrice = costPriceCalculator.GetPrecomputedCostPrice(line.Product.ProductId);

            var settings = systemSettingsDAO.Load();
            var serie = request.IsTrainingMode ? settings.TrainingDeliveryNoteSerie : settings.DeliveryNoteSerie;
            var pos = posRepository.FindById(request.PosId);
            // SaveUsing hands noteRepository.Save to the parameters for DeliveryNote.Create to
            // use.
            var parameters = new CreateDeliveryNoteParams(serie.Next, pos, userRepository.FindById(request.UserId), pos.BusinessDay ?? SystemTime.Today(),
                    paymentsMapper.Map(request.Payments), request.PrepayAmount)
                .SetNotes(request.Notes)
                .SaveUsing(noteRepository.Save);
            // The ticket checks above must pass first, or no serie number is read and nothing is
            // created.
            var note = DeliveryNote.Create(parameters, ticket);

            return new CreateDeliveryNoteResponse { Sale = saleMapper.Map(note, request) };
        }
    }
}
