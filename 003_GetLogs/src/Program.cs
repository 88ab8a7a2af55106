/*
 * Gathers a product's log files into one zip archive and reports progress on the console. Main
 * takes the product name and output path from its arguments or from defaults. It collects
 * application logs from per-user data folders and installer logs from the temp folder. It then
 * reads each file into memory and adds it as a compressed entry. Unreadable files are skipped, and
 * any other failure ends the run with a fatal message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace GetLogs
{
    class Program
    {

        /// <summary>
        /// Builds the product folder for the current user and for a fixed service account by
        /// replacing the user-name segment of the application data path.
        /// </summary>
        private static IEnumerable<string> GetApplicationLogDirectories(string product)
        {
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Split('\\');
            // For example, C:\Users\ana\AppData\Roaming with user ana gives before C:\Users and
            // after AppData\Roaming.
            var before = appData.TakeWhile(x => x != Environment.UserName).Join("\\");
            var after = appData.SkipWhile(x => x != Environment.UserName).Skip(1).Join("\\");

            Func<string, string> buildAppDataPath = user => string.Format(@"{0}\{1}\{2}", before, user, after);
            string[] appUsers = new string[] { "AGORA_SERVICE", Environment.UserName };

            // The "Mini" variant shares its folder with the base product name.
            product = product.Replace("Mini", "").Trim();
            
            return appUsers
                .Select(user => Path.Combine(buildAppDataPath(user), string.Format(@"CALVILIO Microelectronics\{0}", product)))
                .Where(Directory.Exists);
        }

        private static IEnumerable<string> GetApplicationLogFiles(string folder)
        {
            // The pattern is not anchored, so any path containing ".log.txt" matches, including
            // rotated names such as app.log.txt.1.
            return Directory
                .GetFiles(folder)
                .Where(file => System.Text.RegularExpressions.Regex.IsMatch(file, @".*\.log\.txt(\.\d)?"));
        }

        private static IEnumerable<string> GetInstallLogFiles(string product)
        {
            // Each name is tried as given and with its first character replaced by "Á"; an empty
            // product name throws here.
            string[] products = new string[] { product, "Á" + product.Substring(1) };
            string[] patterns = new string[] { "{0} - Actualizador.log", "{0} - Instalador.log", "{0}.Msi.Update.log", "{0}.Msi.Install.log" };

            // Four patterns times two spellings give eight candidate names in the temp folder.
            return patterns
                .SelectMany(pattern => products.Select(p => string.Format(pattern, p)))
                .Select(file => Path.Combine(Path.GetTempPath(), file))
                .Where(File.Exists);
        }

        static void Main(string[] args)
        {
            try
            {
                // The first argument overrides the product and the second overrides the output
                // path.
                var product = GetDefaultProduct(); if (args.Length > 0) product = args[0];
                var output = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Logs.zip"); if (args.Length > 1) output = args[1];

                // ToArray runs the queries once, so the count printed below matches the files
                // processed.
                var files = GetApplicationLogDirectories(product)
                    .SelectMany(folder => GetApplicationLogFiles(folder))
                    .Concat(GetInstallLogFiles(product))
                    .ToArray();

                Console.Out.WriteLine("Buscando ficheros de log de {0}...", product);
                Console.Out.WriteLine("  encontrados {0} ficheros de log.", files.Length);
                Console.Out.WriteLine("");

                using (FileStream zipFileStream = File.Create(output))
                using (ZipOutputStream zipStream = new ZipOutputStream(zipFileStream))
                {
                    zipStream.SetLevel(9);

                    for (int index = 0; index < files.Length; index++)
                    {
                        var file = files[index];

                        Console.Out.WriteLine("[{0} de {1}]: {2}", index + 1, files.Length, Path.GetFileName(file));
                        byte[] content; string errorMessage;
                        // An unreadable file is reported and skipped rather than ending the run.
                        if (!TryReadFileContent(file, out content, out errorMessage))
                        {
                            Console.Out.WriteLine("  Error: {0}", errorMessage);
                            continue;
                        }
                        var entryName = file.Substring(Path.GetPathRoot(file).Length);
                        ZipEntry entry = new ZipEntry(entryName);
                        // Bit 11 of the zip flags marks the entry name as UTF-8, which keeps
                        // accented names intact.
                        entry.Flags |= 2048;

                        zipStream.PutNextEntry(entry);
                        zipStream.Write(content, 0, content.Length);
                    }
                }

                Console.Out.WriteLine("");
                Console.Out.WriteLine("Ficheros comprimidos en {0}", output);
                Console.Out.WriteLine("Proceso finalizado con éxito. Pulse <ENTER> para salir.");
    
            }
            catch (Exception ex)
            {
                Console.Out.WriteLine("Error fatal al comprimir ficheros: {0}", ex);
                Console.Out.WriteLine("Proceso finalizado con errores. Pulse <ENTER> para salir.");
            }

            // Waits for a key after both success and failure.
            Console.Read();
        }


        /// <summary> 
        /// Abre un fichero en modo de solo lectura, copia su contenido en memoria, y libera el recurso.
        /// </summary>
        /// <param name="file">Ruta del fichero a leer.</param>
        /// <param name="content">Contenido leído del fichero.</param>
        /// <param name="errorMessage">Mensaje de error si la lectura falla.</param>
        /// <returns>true si el fichero se ha leído correctamente.</returns>
        private static bool TryReadFileContent(string file, out byte[] content, out string errorMessage)
        {
            const int BUFFER_SIZE = 256 * 1024; // 256KiB

            errorMessage = string.Empty;
            content = new byte[0];
            try
            {
                // FileShare.ReadWrite lets the file be opened while another process still has it
                // open for writing.
                using (FileStream logFileStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // The buffer is sized from the length at open time, and chunks of at most 256
                    // KiB are read until offset reaches that length.
                    content = new byte[logFileStream.Length];

                    int offset = 0;
                    while (offset < logFileStream.Length)
                        offset += logFileStream.Read(content, offset, Math.Min(BUFFER_SIZE, content.Length - offset));
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// A missing product attribute throws here, and Main reports it as a fatal error.
        /// </summary>
        private static string GetDefaultProduct()
        {
            var product = System.Reflection.Assembly.GetExecutingAssembly().GetAttribute<System.Reflection.AssemblyProductAttribute>().Product;
            return product.Replace("Restaurant", "").Trim();
        }
    }
}
