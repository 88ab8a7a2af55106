/*
 * Maps an appointment to the DTO used for editing it. It copies the appointment's own fields and
 * maps the customer through the injected buyer-customer mapper. It also attaches every appointment
 * status so the editor can offer the whole choice.
 */
using System;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using System.Linq;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class AppointmentToAppointmentForEditionDTOMapper : IMapper<Appointment, AppointmentForEditionDTO>
    {
        private readonly IMapper<BuyerCustomer, BuyerCustomerDTO> buyerCustomerMapper;

        public AppointmentToAppointmentForEditionDTOMapper(IMapper<BuyerCustomer, BuyerCustomerDTO> 
                                                           buyerCustomerMapper)
        {
            this.buyerCustomerMapper = buyerCustomerMapper;
        }

        public AppointmentForEditionDTO Map(Appointment source)
        {
            // ExistingStatuses is rebuilt from the enum on every call, in underlying-value order.
            // A status added to AppointmentStatus therefore appears here with no change to this
            // mapper.
            return new AppointmentForEditionDTO
                       {
                           Customer = buyerCustomerMapper.Map(source.Customer),
                           Date = source.Date,
                           Id = source.Id,
                           Notes = source.Notes,
                           Status = source.Status,
                           ExistingStatuses = Enum.GetValues(typeof(AppointmentStatus))
                                                .Cast<AppointmentStatus>().ToArray()
                       };
        }
    }
}
