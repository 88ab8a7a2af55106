/*
 * Closes a restaurant appointment and opens a sale ticket for its customer. Process loads the
 * appointment, user and POS by id and creates a ticket for that POS and user. It sets the
 * appointment's customer as buyer, with the price list chosen by GetPriceListToApply, and closes
 * the appointment. It then registers a PosAppointmentClosed audit event and returns the ticket
 * mapped to a TicketDTO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class CloseAppointmentHandler : AutoCommitMessageHandler<CloseAppointmentRequest>
    {
        private readonly IAppointmentRepository appointmentRepository;
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        private readonly ITicketRepository ticketRepository;
        private readonly IMapper<Ticket, TicketDTO> mapper;
        private readonly IAuditEventDAO auditory;
        private readonly ICustomerRepository customerRepository;
        private readonly IWarehouseRepository warehouseRepository;

        public CloseAppointmentHandler(IPosRepository posRepository, IUserRepository userRepository, ITicketRepository ticketRepository, IMapper<Ticket, TicketDTO> mapper, IAppointmentRepository appointmentRepository, IAuditEventDAO auditory, ICustomerRepository customerRepository, IWarehouseRepository warehouseRepository)
        {
            this.posRepository = posRepository;
            this.userRepository = userRepository;
            this.ticketRepository = ticketRepository;
            this.mapper = mapper;
            this.appointmentRepository = appointmentRepository;
            this.auditory = auditory;
            this.customerRepository = customerRepository;
            this.warehouseRepository = warehouseRepository;
        }

        protected override AbstractMessage Process(CloseAppointmentRequest request)
        {
            var appointment = this.appointmentRepository.FindById(request.AppointmentId);
            var user = this.userRepository.FindById(request.UserId);
            var pos = this.posRepository.FindById(request.PosId);
            Ticket ticket = this.ticketRepository.CreateFor(pos, user);
            // The buyer and price list are set on the ticket before Close runs, and the ticket is
            // mapped only at the end.
            ticket.SetBuyerCustomer(appointment.Customer, this.GetPriceListToApply(appointment.Customer.Id, pos.Id), true);
            appointment.Close(user, pos);

            // Audit details are taken from the appointment after Close has been applied.
            this.auditory.Register(
                Audit.Event(Bus.Security.DTOs.AuditEventType.PosAppointmentClosed, request)
                .Text(Res.Msg.MSG_APPOINTMENT_CLOSED, appointment.Date, Audit.String(appointment.Customer))
                .Details(Audit.Details(appointment))
            );
            
            return new CloseAppointmentResponse
                          {
                              Ticket = this.mapper.Map(ticket)
                          };
        }
        /// <summary>
        /// Picks the customer's own price list when there is one, and otherwise the POS's
        /// PriceList. The customer is looked up again by id and wrapped with ToMaybe, and Convert
        /// moves on to the customer's PriceList. GetValueOr supplies the POS price list when that
        /// chain yields no value. Example: a customer whose PriceList is null gets the PriceList of
        /// the POS with posId. This fallback reads PriceList, not the DefaultPriceList that
        /// GetDefaultPriceListHandler returns.
        /// </summary>
        private PriceList GetPriceListToApply(int customerId, int posId)
        {
            return (this.customerRepository.FindById(customerId))
                    .ToMaybe()
                    .Convert(c => c.PriceList.ToMaybe())
                    .GetValueOr(() => this.posRepository.FindById(posId).PriceList);
        }
    }
}
