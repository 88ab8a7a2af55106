/*
 * Ticket files are named with six digits, a dot, two digits and a final digit or letter a–c.
 * Maintenance files match that pattern, names starting with tqgen, or six digits followed by .fin,
 * so every ticket file also counts as a maintenance file.
 */
namespace CALVILIO.POS.Server.ScaleSystem.Impl
{
    using System.Text.RegularExpressions;

    public class EpelsaScaleFileMatcher : IScaleFileMatcher
    {
        public bool IsTicketFile(string fileName)
        {
            return Regex.IsMatch(fileName, @"^\d{6}\.\d\d[0-9a-cA-C]$");
        }

        public bool IsMaintenanceFile(string fileName)
        {
            return Regex.IsMatch(fileName, @"^((\d{6}\.\d\d[0-9a-cA-C])|(tqgen.*)|(\d{6}\.fin))$");
        }
    }
}
