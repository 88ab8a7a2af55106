/*
 * Declares checks that classify a scale file name as a ticket or a maintenance file.
 */
namespace CALVILIO.POS.Server.ScaleSystem {
    public interface IScaleFileMatcher {
        bool IsTicketFile(string fileName);

        bool IsMaintenanceFile(string fileName);
    }
}
