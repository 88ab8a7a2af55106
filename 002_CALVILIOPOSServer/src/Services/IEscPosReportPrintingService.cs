/*
 * Declares printing to a named printer in ESC/POS form: the ticket log book, the daily fiscal
 * summary and the delivery notes log book.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Reporting.DTOs;
namespace CALVILIO.POS.Server.Services {
	public interface IEscPosReportPrintingService {
		void PrintTicketLogBook(InvoicesReportPrintData report, string printerName);
        void PrintDailyFiscalSummary(FiscalReportPrintData report, string printerName);
		void PrintDeliveryNotesLogBook(DeliveryNotesReportPrintData deliveryNotesReportPrintData,
		                               string printerName);
	}
}
