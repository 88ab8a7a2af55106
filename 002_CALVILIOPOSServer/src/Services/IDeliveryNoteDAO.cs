/*
 * Declares delivery note reads: pending notes by text, with a training flag, or by id, and notes
 * listed within a date range.
 */
using System;
using System.Collections.Generic;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Server.Services {
	public interface IDeliveryNoteDAO {
		IEnumerable<DeliveryNoteDTO> FindPendingByText(string criteria, bool isForTraining);
		DeliveryNoteDTO FindPendingById(int deliveryNoteId);
		IEnumerable<DeliveryNoteInListDTO> FindByDateRange(DateTime from, DateTime to);
	}
}
