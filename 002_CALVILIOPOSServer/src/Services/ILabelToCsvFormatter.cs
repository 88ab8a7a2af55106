/*
 * Declares CSV output for labels: a header line and one line per label.
 */
namespace CALVILIO.POS.Server.Services {
	public interface ILabelToCsvFormatter {
		string GetFormattedCsvHeader();
		string GetFormattedCsvLine(LabelPrintData label);
	}
}
