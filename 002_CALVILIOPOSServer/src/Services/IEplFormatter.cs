/*
 * Declares a formatter that fills EPL text with values from label print data.
 */
namespace CALVILIO.POS.Server.Services {
	public interface IEplFormatter {
		string GetFormattedEpl(string epl, LabelPrintData label);
	}
}
