/*
 * Loads an existing appointment for editing. The appointment is found by the request's Id and
 * returned mapped to an AppointmentForEditionDTO, the same DTO type that CreateAppointmentHandler
 * returns for a new appointment. This handler does not change the appointment.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class EditAppointmentHandler : AutoCommitMessageHandler<EditAppointmentRequest>
    {
        private readonly IAppointmentRepository repository;
        private readonly IMapper<Appointment, Bus.Sales.Restaurant.DTOs.AppointmentForEditionDTO> mapper;

        public EditAppointmentHandler(IAppointmentRepository repository, IMapper<Appointment, Bus.Sales.Restaurant.DTOs.AppointmentForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(EditAppointmentRequest request)
        {
            Appointment appointment = this.repository.FindById(request.Id);

            return new EditAppointmentsResponse
                          {
                              Appointment = this.mapper.Map(appointment)
                          };
        }
    }
}
