/*
 * Creates or updates an appointment from an edition DTO, applies the requested status, saves it
 * and records an audit event. Process calls GetAppointment to get the entity and saves it through
 * the appointment repository. It then registers an AppointmentSaved event, using the same
 * appointment instance for the customer and date in the text and for the details. The save comes
 * before the audit call.
 */
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class SaveAppointmentHandler : AutoCommitMessageHandler<SaveAppointmentRequest>
    {
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        private readonly IAppointmentRepository appointmentRepository;
        private readonly IAuditEventDAO auditory;
        private readonly IMapper<BuyerCustomerDTO, BuyerCustomer> customerMapper;

        public SaveAppointmentHandler(IPosRepository posRepository,
            IUserRepository userRepository,
            IAppointmentRepository appointmentRepository,
            IAuditEventDAO auditory,
            IMapper<BuyerCustomerDTO, BuyerCustomer> customerMapper)
        {
            this.posRepository = posRepository;
            this.userRepository = userRepository;
            this.appointmentRepository = appointmentRepository;
            this.auditory = auditory;
            this.customerMapper = customerMapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(SaveAppointmentRequest request)
        {
            var appointment = GetAppointment(request);
            appointmentRepository.Save(appointment);

            auditory.Register(
                Audit.Event(AuditEventType.AppointmentSaved, request)
                    .Text(
                        Res.Msg.MSG_APPOINTMENT_SAVED,
                        Audit.String(appointment.Customer),
                        appointment.Date)
                    .Details(Audit.Details(appointment)));

            return new SaveAppointmentResponse();
        }

        /// <summary>
        /// The POS, the user and the mapped customer are resolved first because both branches need
        /// them. An Id of 0 builds a new Appointment from the DTO; any other Id loads the existing
        /// one. Either way the date, notes and customer are then copied from the DTO.
        /// </summary>
        private Appointment GetAppointment(SaveAppointmentRequest request)
        {
            AppointmentForEditionDTO dto = request.Appointment;
            var pos = posRepository.FindById(request.PosId);
            var user = userRepository.FindById(request.UserId);
            BuyerCustomer buyerCustomer = customerMapper.Map(dto.Customer);
            var res = dto.Id != 0
                          ? appointmentRepository.FindById(dto.Id)
                          : new Appointment(dto.Date, buyerCustomer, user, pos, dto.Notes);
            res.Date = dto.Date;
            res.Notes = dto.Notes;
            res.Customer = buyerCustomer;
            res.Date = dto.Date;
            // Each status value is checked on its own. Closed calls Close with the user and POS,
            // Canceled calls Cancel with them, and Open calls Reopen. Any other value leaves the
            // entity's state as it was. At most one branch runs, because the status holds a single
            // value.
            if (dto.Status == AppointmentStatus.Closed)
                res.Close(user, pos);
            if (dto.Status == AppointmentStatus.Canceled)
                res.Cancel(user, pos);
            if (dto.Status == AppointmentStatus.Open)
                res.Reopen();
            return res;
        }
    }
}
