/*
 * Recognises Dibal ticket files as names made of a 2, fourteen digits and a txt ending, and
 * reports no file name as a maintenance file.
 */
namespace CALVILIO.POS.Server.ScaleSystem.Impl
{
    using System.Text.RegularExpressions;

    using CALVILIO.POS.Server.ScaleSystem;

    public class DibalScaleFileMatcher : IScaleFileMatcher
    {
        public bool IsTicketFile(string fileName)
        {
            return Regex.IsMatch(fileName, @"^2\d{14}.txt$");
        }

        public bool IsMaintenanceFile(string fileName)
        {
            return false;
        }
    }
}
