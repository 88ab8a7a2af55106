/*
 * Declares a listing of invoices within a date range, filtered by an invoice profile, as list
 * DTOs.
 */
using System;
using System.Collections.Generic;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Documents;
namespace CALVILIO.POS.Server.Services {
	public interface IInvoiceDAO {
		IEnumerable<InvoiceInListDTO> FindByDateRange(DateTime from, DateTime to, InvoiceProfile profile);
	}
}
