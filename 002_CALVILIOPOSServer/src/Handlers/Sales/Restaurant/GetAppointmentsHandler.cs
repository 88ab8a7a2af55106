/*
 * Fills the monthly appointment calendar from a data-access object: the appointments on the
 * request's CurrentDate, plus the busy days between From and To.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetAppointmentsHandler : AutoCommitMessageHandler<GetMonthlyAppointmentsRequest>
    {
        private readonly IAppointmentDAO dao;

        public GetAppointmentsHandler(IAppointmentDAO dao)
        {
            this.dao = dao;
        }

        protected override AbstractMessage Process(GetMonthlyAppointmentsRequest request)
        {
            // The two queries are independent, and nothing checks that CurrentDate falls inside
            // the From–To range. Each result is copied into an array before the response is
            // returned.
            return new GetMonthlyAppointmentsResponse
                       {
                           Calendar = new MonthlyAppointmentsDTO {
                               CurrentAppointments = this.dao.GetAppointmentsByDate(request.CurrentDate).ToArray(),
                               BusyDays = this.dao.GetBusyDays(request.From, request.To).ToArray()
                           }
                       };
        }
    }
}
