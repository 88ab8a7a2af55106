/*
 * Supplies a blank appointment for a given date. Process builds an in-memory Appointment from the
 * requested date, a new BuyerCustomer, a new User, a Pos constructed from an empty string, and an
 * empty string. It maps that appointment to an AppointmentForEditionDTO and returns it without
 * passing it to any repository.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class CreateAppointmentHandler : AutoCommitMessageHandler<CreateAppointmentRequest>
    {
        private readonly IMapper<Appointment, AppointmentForEditionDTO> mapper;

        public CreateAppointmentHandler(IMapper<Appointment, AppointmentForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(CreateAppointmentRequest request)
        {
            var dto = this.mapper.Map(new Appointment(request.Date, new BuyerCustomer(), new User(), new Pos(string.Empty), string.Empty));

            return new CreateAppointmentResponse
                          {
                              Appointment = dto,
                          };
        }
    }
}
