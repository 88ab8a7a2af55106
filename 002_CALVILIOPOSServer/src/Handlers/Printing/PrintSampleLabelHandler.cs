using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    /// <summary>
    /// Prints a sample label straight to a named printer, with no audit event and no persisted
    /// data.
    /// </summary>
    public class PrintSampleLabelHandler : AutoCommitMessageHandler<PrintSampleLabelRequest>
    {
        private readonly ILabelPrintEngine printerEngine;
        private readonly ILabelPrintDataFactory factory;

        public PrintSampleLabelHandler(ILabelPrintEngine printerEngine, ILabelPrintDataFactory factory)
        {
            this.printerEngine = printerEngine;
            this.factory = factory;
        }

        /// <summary>
        /// Procesa la solicitud de impresión de muestra de etiqueta.
        /// </summary>
        /// <param name="request">Solicitud de impresión de muestra de etiqueta.</param>
        /// <returns>Respuesta de la impresión de la muestra de etiqueta.</returns>
        protected override AbstractMessage Process(PrintSampleLabelRequest request)
        {
            // The EPL text of the sample is passed alongside the built label data; SampleLabel
            // must not be null, or this line throws.
            this.printerEngine.Print(request.PrinterName, this.factory.CreateFromSampleLabel(request.SampleLabel), request.SampleLabel.Epl);
            return new PrintSampleLabelResponse();
        }
    }
}
