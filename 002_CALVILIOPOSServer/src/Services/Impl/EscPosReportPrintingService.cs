/*
 * Prints three kinds of summary report by passing a fixed template name, the caller's printer
 * name, the current language code and the report wrapped in a DocumentDataSource to the inherited
 * PrintFromTemplateFile. The builder, converter and printer given to the constructor go unchanged
 * to the base class.
 */
using System.Drawing.Printing;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Infrastructure;
using CALVILIO.POS.Domain.Services.Impl;


// ReSharper disable once CheckNamespace
namespace CALVILIO.POS.Server.Services.Impl
{
    public class EscPosReportPrintingService : PrintingServiceBase, IEscPosReportPrintingService
    {
        #region Constants

        /// <summary>
        /// Each template name is used by exactly one print method below, so renaming a template
        /// file means changing its constant here.
        /// </summary>
        public const string TICKET_REPORT_TEMPLATE_NAME = "Report_InvoiceSummary";
        public const string FISCAL_REPORT_TEMPLATE_NAME = "Report_FiscalSummary";
        public const string DELIVERY_NOTES_REPORT_TEMPLATE_NAME = "Report_DeliveryNotesSummary";

        #endregion

        #region Constructor
        
        public EscPosReportPrintingService(IDocumentBuilder documentBuilder, IDocumentConverter documentConverter, IPrinter printer) :
            base(documentBuilder, documentConverter, printer)
        {
        }

        #endregion

        #region Public voids

        /// <summary>
        /// The language code is read from Localize at call time, so the output follows whichever
        /// language is current when printing starts.
        /// </summary>
        public void PrintTicketLogBook(InvoicesReportPrintData report, string printerName)
        {
            //Actualmente el formato esta predefinido.

            PrintFromTemplateFile(TICKET_REPORT_TEMPLATE_NAME, printerName, Localize.CurrentLanguageCode, new DocumentDataSource(report));
        }

        public void PrintDailyFiscalSummary(FiscalReportPrintData report, string printerName)
        {
            //Actualmente el formato esta predefinido.

            PrintFromTemplateFile(FISCAL_REPORT_TEMPLATE_NAME, printerName, Localize.CurrentLanguageCode, new DocumentDataSource(report));
        }

        public void PrintDeliveryNotesLogBook(DeliveryNotesReportPrintData report, string printerName)
        {
            //Actualmente el formato esta predefinido.

            PrintFromTemplateFile(DELIVERY_NOTES_REPORT_TEMPLATE_NAME, printerName, Localize.CurrentLanguageCode, new DocumentDataSource(report));
        }

        #endregion
    }
}
