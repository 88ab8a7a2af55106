/*
 * Cancels a restaurant appointment on behalf of a user at a POS and records an audit event for it.
 * The appointment, user and POS are each loaded by id from the request, and the appointment's
 * Cancel applies the change. An audit event of type PosAppointmentCancelled is then registered
 * with the appointment's date, its customer and its details.
 */
namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    using Bus.Common.Messages;
    using Bus.Sales.Restaurant.Messages;
    using POS.Common.Localization;
    using Domain.Repositories;
    using Server.Handlers.Common;
    using Server.Services;

    public class CancelAppointmentHandler : AutoCommitMessageHandler<CancelAppointmentRequest>
    {
        private readonly IAppointmentRepository appointmentRepository;
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        private readonly IAuditEventDAO auditory;

        public CancelAppointmentHandler(IPosRepository posRepository, IUserRepository userRepository, IAppointmentRepository appointmentRepository, IAuditEventDAO auditory)
        {
            this.posRepository = posRepository;
            this.userRepository = userRepository;
            this.appointmentRepository = appointmentRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(CancelAppointmentRequest request)
        {
            var appointment = this.appointmentRepository.FindById(request.AppointmentId);
            var user = this.userRepository.FindById(request.UserId);
            var pos = this.posRepository.FindById(request.PosId);
            appointment.Cancel(user, pos);

            // The audit event is built after Cancel, so its details are read from the appointment
            // as it stands once cancelled.
            this.auditory.Register(
                Audit.Event(Bus.Security.DTOs.AuditEventType.PosAppointmentCancelled, request)
                .Text(Res.Msg.MSG_APPOINTMENT_CANCELLED, appointment.Date, Audit.String(appointment.Customer))
                .Details(Audit.Details(appointment)));

            return new CancelAppointmentResponse();
        }
    }
}
