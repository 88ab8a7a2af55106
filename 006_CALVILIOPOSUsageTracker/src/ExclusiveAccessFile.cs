/*
 * Opens files with sharing set to none, so while one of these streams is open any other open of
 * the same file fails until it is disposed; the persister's retry loops depend on that failure.
 */
using System.IO;

namespace CALVILIO.POS.UsageTracker 
{
    static class ExclusiveAccessFile
    {
        /// <summary>
        /// Throws if the file is missing or is already open anywhere else.
        /// </summary>
        public static Stream OpenRead(string filename)
        {
            return new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None);
        }

        public static Stream OpenWrite(string filename)
        {
            // Create truncates, so a shorter record leaves none of the old content behind.
            return new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
        }

        public static string ReadAllText(string filename)
        {
            using (Stream stream = ExclusiveAccessFile.OpenRead(filename))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
