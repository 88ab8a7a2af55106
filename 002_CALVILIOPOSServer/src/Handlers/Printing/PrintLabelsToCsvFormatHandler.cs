/*
 * Turns requested product labels into CSV text instead of printing them. Each product label
 * becomes one print-data item per copy, and an audit event records the total copy count and the
 * product names. The response carries the formatter's header plus one formatted line per item, in
 * request order. Everything runs on the request thread, unlike in the EPL printing handlers.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Common.Extensions;
using Castle.Core;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class PrintLabelsToCsvFormatHandler : AutoCommitMessageHandler<PrintLabelsToCsvFormatRequest>
    {
        private readonly ILabelPrintDataFactory factory;
        private readonly ILabelToCsvFormatter formatter;
        private readonly IAuditEventDAO auditory;

        public PrintLabelsToCsvFormatHandler(ILabelPrintDataFactory factory, ILabelToCsvFormatter formatter, IAuditEventDAO auditory)
        {
            this.factory = factory;
            this.formatter = formatter;
            this.auditory = auditory;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(PrintLabelsToCsvFormatRequest request)
        {
            var labels = new List<LabelPrintData>();
            // Example: quantities 1 and 3 give four print-data items and so four CSV lines. A
            // quantity of zero or less contributes none.
            request.Labels.Each(x =>
                                    {
                                        for (int i = 0; i < x.Quantity; i++)
                                        {
                                            labels.Add(factory.CreateFromProductLabel(x));
                                        }
                                    });
            // The audit event is registered before any CSV line is formatted. The message shows
            // the summed quantities and the product names separated by a comma and a space.
            auditory.Register(
                Audit.Event(Bus.Security.DTOs.AuditEventType.ExportedLabelsInCsvFormat, request)
                    .Text(Msg.MSG_CSV_LABELS_PRINTED, request.Labels.Sum(x => x.Quantity), string.Join(", ", request.Labels.Select(x => x.ProductName).ToArray())
                    ));

            return new PrintLabelsToCsvFormatResponse
                       {
                           Format = new CsvLabelsFormatDTO
                                        {
                                            Header = formatter.GetFormattedCsvHeader(),
                                            Lines = labels.Select(x => formatter.GetFormattedCsvLine(x)).ToArray()
                                        }
                       };
        }
    }
}
