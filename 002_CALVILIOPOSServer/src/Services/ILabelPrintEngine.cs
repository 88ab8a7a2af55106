/*
 * Declares printing label data with EPL text to a named printer.
 */
namespace CALVILIO.POS.Server.Services {
	public interface ILabelPrintEngine {
		void Print(string printerName, LabelPrintData data, string epl);
	}
}
