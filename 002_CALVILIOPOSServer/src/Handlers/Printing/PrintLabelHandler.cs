/*
 * Prints EPL product labels in the background and audits the request. The label template is loaded
 * by id, and one print-data item is built for each copy of each requested product. A thread-pool
 * work item then sends these items one by one to the named printer with the template's EPL
 * content. The audit event and the empty response don't wait for printing to finish.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Common.Extensions;
using Castle.Core;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class PrintLabelHandler : AutoCommitMessageHandler<PrintLabelRequest>
    {
        private readonly ILabelPrintEngine printerEngine;
        private readonly IEplLabelRepository eplRepository;
        private readonly IAuditEventDAO auditory;
        private readonly ILabelPrintDataFactory factory;

        public PrintLabelHandler(ILabelPrintEngine printerEngine, IEplLabelRepository eplRepository, IAuditEventDAO auditory, ILabelPrintDataFactory factory)
        {
            this.printerEngine = printerEngine;
            this.factory = factory;
            this.auditory = auditory;
            this.eplRepository = eplRepository;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(PrintLabelRequest request)
        {
            var label = eplRepository.FindById(request.LabelId);
            var labels = CreateLabelsPrintData(request);
            // The print data is already built on the request thread, so only the print loop runs
            // on the worker. label.EplContent is read when the work item runs.
            ThreadPool.QueueUserWorkItem(_ => PrintLabels(labels, request.Printer, label.EplContent));

            // The message receives the total number of copies and the product names joined with
            // commas.
            auditory.Register(
                Audit.Event(Bus.Security.DTOs.AuditEventType.PrintedEplLabel, request)
                    .Text(Msg.MSG_EPL_LABELS_PRINTED, request.Labels.Sum(x => x.Quantity), string.Join(", ", request.Labels.Select(x => x.ProductName).ToArray())
                    ));
            return new PrintLabelResponse();
        }

        private void PrintLabels(IEnumerable<LabelPrintData> labels, string printer, string eplContent)
        {
            labels.Each(x => printerEngine.Print(printer, x, eplContent));
        }

        /// <summary>
        /// Example: two products with quantities 3 and 2 give five entries, three copies of the
        /// first and then two of the second. A quantity of zero or less adds none.
        /// </summary>
        private IEnumerable<LabelPrintData> CreateLabelsPrintData(PrintLabelRequest request)
        {
            var labels = new List<LabelPrintData>();
            foreach (ProductLabelDTO label in request.Labels)
            {
                for (int i = 0; i < label.Quantity; i++)
                {
                    labels.Add(factory.CreateFromProductLabel(label));
                }
            }

            return labels;
        }
    }
}
