/*
 * Declares reads of appointments for one date and of busy days between two dates.
 */
using System;
using System.Collections.Generic;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;

namespace CALVILIO.POS.Server.Services {
	public interface IAppointmentDAO {
		IEnumerable<AppointmentInListDTO> GetAppointmentsByDate(DateTime date);
		IEnumerable<DateTime> GetBusyDays(DateTime from, DateTime to);
	}
}
