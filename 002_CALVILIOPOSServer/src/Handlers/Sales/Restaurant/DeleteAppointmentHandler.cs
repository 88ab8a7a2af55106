/*
 * Deletes a restaurant appointment by id and records a PosAppointmentDeleted audit event. The
 * audit text reads the appointment's date and customer from the loaded object after Delete has
 * been called. Unlike the cancel and close handlers, no details are attached to the event.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class DeleteAppointmentHandler : AutoCommitMessageHandler<DeleteAppointmentRequest>
    {
        private readonly IAppointmentRepository repository;
        private readonly IAuditEventDAO auditory;

        public DeleteAppointmentHandler(IAppointmentRepository repository, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeleteAppointmentRequest request)
        {
            var appointment = this.repository.FindById(request.AppointmentId);
            // The loaded instance stays in use after this call, for the audit text below.
            this.repository.Delete(appointment);

            this.auditory.Register(
                Audit.Event(Bus.Security.DTOs.AuditEventType.PosAppointmentDeleted, request)
                .Text(Res.Msg.MSG_APPOINTMENT_DELETED, appointment.Date, Audit.String(appointment.Customer))
            );

            return new DeleteAppointmentResponse();
        }
    }
}
