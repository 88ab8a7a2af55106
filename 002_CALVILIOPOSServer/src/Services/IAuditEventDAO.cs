/*
 * Declares audit event storage: register an event, search by monitor options or ticket ids, move
 * events from one ticket id to another, and delete events before a given time.
 */
using System;
using System.Collections.Generic;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Security.DTOs;

namespace CALVILIO.POS.Server.Services {
	public interface IAuditEventDAO {
		void Register(AuditEventDTO item);
		IList<AuditEventDTO> FindByMonitorOptions(AuditMonitorOptionsDTO options);
		IList<AuditEventDTO> FindForTickets(int[] ticketIds);
		void ChangeTicketId(int originalTicketId, int newTicketId);
		void DeleteBefore(DateTime time);
	}
}
