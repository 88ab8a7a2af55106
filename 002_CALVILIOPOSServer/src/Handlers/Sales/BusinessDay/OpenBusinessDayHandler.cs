/*
 * Opens a business day on a point of sale with a given date and initial cash amount. Handle
 * subscribes an audit callback for the system-day-opened event, then in one transaction calls
 * OpenDay and registers its own audit event. It commits and returns when tickets, invoices and
 * delivery notes are set to be printed.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.BusinessDay.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Sales.BusinessDay
{
    public class OpenBusinessDayHandler : AbstractMessageHandler<OpenBusinessDayRequest>
    {
        private readonly IAuditEventDAO auditory;
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;

        public OpenBusinessDayHandler(IAuditEventDAO auditory, IPosRepository posRepository, IUserRepository userRepository)
        {
            this.posRepository = posRepository;
            this.userRepository = userRepository;
            this.auditory = auditory;
        }

        public override AbstractMessage Handle(OpenBusinessDayRequest message)
        {
            // Here the subscription is made before the transaction is opened, unlike the close
            // handlers, which subscribe inside it. Either way, it is in place before OpenDay can
            // raise the event.
            On<SystemDayOpenedEvent>(e => AuditSystemDayOpened(e, message));

            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var pos = posRepository.FindById(message.PosId);
                var user = userRepository.FindById(message.UserId);
                pos.OpenDay(user, message.BusinessDay, message.InitialAmount);

                // The audit text logs the business day and initial amount from the message, not
                // values read back from the point of sale.
                auditory.Register(Audit
                    .Event(AuditEventType.BusinessDayOpened, message)
                    .Text(Res.Msg.MSG_BUSINESS_DAY_OPENED, Audit.String(pos), message.BusinessDay, message.InitialAmount));
                transaction.Commit();

                // The print-timing options are read after commit, from the same point of sale
                // instance that was loaded for the open.
                return new OpenBusinessDayResponse
                {
                    TicketWhenPrint = pos.BasicInvoiceOptions.WhenPrint,
                    InvoiceWhenPrint = pos.StandardInvoiceOptions.WhenPrint,
                    DeliveryNoteWhenPrint = pos.DeliveryNoteOptions.WhenPrint
                };
            }
        }

        /// <summary>
        /// This audit uses the number and business day carried by the event, so it records the
        /// system-level day, not the single point of sale.
        /// </summary>
        private void AuditSystemDayOpened(SystemDayOpenedEvent @event, AbstractMessage message)
        {
            auditory.Register(Audit
                .Event(AuditEventType.SystemDayOpened, message)
                .Text(Res.Msg.MSG_SYSTEM_OPEN_DATE, @event.Number, @event.BusinessDay));
        }
    }
}
