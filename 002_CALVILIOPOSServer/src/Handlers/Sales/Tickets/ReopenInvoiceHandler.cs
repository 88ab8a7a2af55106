/*
 * Sets up the handler that reopens an invoice by issuing a refund against it. The constructor
 * keeps settings, audit, user, point-of-sale, invoice, ticket and series repositories, a
 * Ticket-to-TicketDTO mapper and the cost price calculator in read-only fields. The helper shown
 * records the refund as a credit note audit event tied to its first ticket. That event names both
 * the refund and the invoice it relates to, and attaches the refund's payments as details.
 */
using System.Linq;
using CALVILIO.POS.ApplicationCore.Shared.Mappers.Sales.Converters.Implementations;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Errors;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Exceptions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Services;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Contexts;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Validation.Rules;
using CALVILIO.POS.Domain.Validation.Components;
using CALVILIO.POS.Domain.Validation.Discounts.Value.AmountIsGreaterThanZero;
using CALVILIO.POS.Domain.Validation.Issues;
using CALVILIO.POS.Domain.Validation.Tickets.CreditNoteRefund;
using CALVILIO.POS.Domain.Validation.Sales.Serie.ExpedientNumberError;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack;
using CALVILIO.Stack.Persistence;
using CALVILIO.Stack.Reflection;
using CALVILIO.POS.Common.EntityHelpers.Payment.Interfaces;
using CALVILIO.POS.Domain.Validation.Interfaces;
using CALVILIO.POS.Domain.Validation.Implementations;
using CALVILIO.POS.Domain.Series.Interfaces;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public partial class ReopenInvoiceHandler : AutoCommitMessageHandler<ReopenInvoiceRequest>
    {
        private readonly ISystemSettingsDAO settingsDAO;
        private readonly IAuditEventDAO auditory;
        private readonly IUserRepository userRepository;
        private readonly IPosRepository posRepository;
        private readonly IInvoiceRepository invoiceRepository;
        private readonly ITicketRepository ticketRepository;
        private readonly IMapper<Ticket, TicketDTO> mapper;
        private readonly ICostPriceCalculator costPriceCalculator;
        /// <summary>
        /// Series repository, kept alongside the invoice and ticket repositories for the reopen
        /// process.
        /// </summary>
        private readonly ISerieRepository serieRepository;

        public ReopenInvoiceHandler(ISystemSettingsDAO settingsDAO, IAuditEventDAO auditory, IInvoiceRepository invoiceRepository, 
            IUserRepository userRepository, IPosRepository posRepository, ITicketRepository ticketRepository, 
            ITicketFactory ticketFactory, IMapper<Ticket, TicketDTO> mapper, ICostPriceCalculator costPriceCalculator, ISerieRepository serieRepository)
        {
            this.settingsDAO = settingsDAO;
            this.mapper = mapper;
            this.costPriceCalculator = costPriceCalculator;
            this.serieRepository = serieRepository;
            this.ticketRepository = ticketRepository;
            this.posRepository = posRepository;
            this.userRepository = userRepository;
            this.invoiceRepository = invoiceRepository;
            this.auditory = auditory;
        }

        /// <summary>
        /// GetTicketIds().First() throws InvalidOperationException when the refund has no ticket
        /// ids, so this helper must run only once the refund is linked to at least one ticket. When
        /// there are several ids, only the first one keys the audit event.
        /// </summary>
        private void AuditInvoiceCreated(ReopenInvoiceRequest message, Invoice refund)
        {
            // RelatedInvoice is passed to Audit.String alongside the refund itself, so the refund
            // is expected to reference the invoice being reopened by the time it is audited. Its
            // payments go into the event details rather than the text.
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.TicketCreditNoteCreated, message, refund.GetTicketIds().First()).
                Text(Res.Msg.MSG_REFUND_CREATED_FROM_REOPEN, Audit.String(refund), Audit.String(refund.RelatedInvoice)).
                Details(Audit.Details(refund.Payments)));
        }        
    }
}
