/*
 * Purges all cash activity recorded before a given business day and leaves one audit entry saying
 * so. Unlike the auto-committing handlers, it overrides Handle and opens its own transaction.
 * Inside it, twelve repositories each get DeleteBefore with the same cutoff, and then the audit
 * log is trimmed by that cutoff too. Only after all of that is a fresh audit event registered and
 * the transaction committed, so the whole purge lives in a single unit of work.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class DeleteCashActivityHandler : AbstractMessageHandler<DeleteCashActivityRequest>
    {
        /// <summary>
        /// Thirteen dependencies, set once by the constructor: twelve repositories that each expose
        /// DeleteBefore, plus the audit store.
        /// </summary>
        readonly ITicketRepository ticketRepository;
        readonly ICashTransactionRepository cashTransactionRepository;
        readonly IInvoiceRepository invoiceRepository;
        readonly IDeliveryNoteRepository deliveryNoteRepository;
        readonly ICancellationRepository cancellationRepository;
        readonly IAuditEventDAO auditory;
        readonly IPosCloseOutRepository posCloseOutRepository;
        readonly ISalesOrderRepository salesOrderRepository;
        readonly ISystemCloseOutRepository systemCloseOutRepository;
        readonly IAppointmentRepository appointmentRepository;
        readonly IScaleSaleItemRepository scaleSaleItemRepository;
        readonly IZapperOperationRepository zapperOperationRepository;
        readonly ISalesOrderDraftRepository salesOrderDraftRepository;

        public DeleteCashActivityHandler(
            ITicketRepository ticketRepository,
            ICashTransactionRepository cashTransactionRepository,
            IAuditEventDAO auditory,
            IPosCloseOutRepository posCloseOutRepository,
            IInvoiceRepository invoiceRepository,
            IDeliveryNoteRepository deliveryNoteRepository,
            ICancellationRepository cancellationRepository,
            ISalesOrderRepository salesOrderRepository,
            ISystemCloseOutRepository systemCloseOutRepository,
            IAppointmentRepository appointmentRepository,
            IScaleSaleItemRepository scaleSaleItemRepository,
            IZapperOperationRepository zapperOperationRepository,
            ISalesOrderDraftRepository salesOrderDraftRepository)
        {
            this.ticketRepository = ticketRepository;
            this.salesOrderRepository = salesOrderRepository;
            this.cancellationRepository = cancellationRepository;
            this.systemCloseOutRepository = systemCloseOutRepository;
            this.appointmentRepository = appointmentRepository;
            this.scaleSaleItemRepository = scaleSaleItemRepository;
            this.zapperOperationRepository = zapperOperationRepository;
            this.salesOrderDraftRepository = salesOrderDraftRepository;
            this.deliveryNoteRepository = deliveryNoteRepository;
            this.invoiceRepository = invoiceRepository;
            this.posCloseOutRepository = posCloseOutRepository;
            this.auditory = auditory;
            this.cashTransactionRepository = cashTransactionRepository;
        }

        public override AbstractMessage Handle(DeleteCashActivityRequest message)
        {
            // The handler owns its transaction, so every delete below and the closing audit entry
            // share one commit.
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                // Every call gets the same message.BeforeBusinessDay, so all tables are cut at the
                // same business day.
                appointmentRepository.DeleteBefore(message.BeforeBusinessDay);
                cancellationRepository.DeleteBefore(message.BeforeBusinessDay);
                deliveryNoteRepository.DeleteBefore(message.BeforeBusinessDay);
                salesOrderRepository.DeleteBefore(message.BeforeBusinessDay);
                invoiceRepository.DeleteBefore(message.BeforeBusinessDay);
                zapperOperationRepository.DeleteBefore(message.BeforeBusinessDay);
                salesOrderDraftRepository.DeleteBefore(message.BeforeBusinessDay);
                ticketRepository.DeleteBefore(message.BeforeBusinessDay);
                cashTransactionRepository.DeleteBefore(message.BeforeBusinessDay);
                posCloseOutRepository.DeleteBefore(message.BeforeBusinessDay);
                systemCloseOutRepository.DeleteBefore(message.BeforeBusinessDay);
                scaleSaleItemRepository.DeleteBefore(message.BeforeBusinessDay);

                // Old audit events are deleted before the new entry is registered, so the record
                // of this purge cannot be among the rows that DeleteBefore removes.
                auditory.DeleteBefore(message.BeforeBusinessDay);
                // The cutoff is written with day and month as two digits and a four-digit year. In
                // a .NET custom format, '/' is replaced by the current culture's date separator.
                auditory.Register(Audit
                    .Event(AuditEventType.DeleteCashActivity, message)
                    .Text(Msg.MSG_TICKETS_AND_MOVEMENTS_DELETED, message.BeforeBusinessDay.ToString("dd/MM/yyyy")));

                // Reached only after all deletes and the audit entry succeed. An exception skips
                // it and leaves the using block with the transaction uncommitted.
                transaction.Commit();
                return new DeleteCashActivityResponse();
            }
        }
    }
 }
