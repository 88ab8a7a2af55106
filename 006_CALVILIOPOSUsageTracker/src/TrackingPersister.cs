/*
 * Keeps the tracking record in ut.dat in the application folder and applies changes as load,
 * modify, save. Loads and saves retry up to ten times with a 50 ms pause, because the file is
 * opened exclusively and another process may hold it. Each successful save starts a thread that
 * posts the saved file to a server. Write permission is probed once at construction; when the
 * probe fails, every save is skipped.
 */
using log4net;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace CALVILIO.POS.UsageTracker 
{
    class TrackingPersister 
    {
        private readonly string filename;
        private readonly bool userCanWrite;
        private readonly ILog log = LogManager.GetLogger(typeof(TrackingPersister));

        public TrackingPersister() 
        {
            this.filename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ut.dat");
            this.userCanWrite = CheckUserPermission();
        }

        // No debemos asumir que exista ninguna acl especial para nuestra cuenta y necesitamos una manera más segura
        // de comprobar si podemos o no escribir. La manera buena de comprobarlo es escribiendo un fichero: si una
        // excepcion es lanzada es que hemos fallado el test.
        private readonly ILog logger = LogManager.GetLogger(typeof(TrackingPersister));

        /// <summary>
        /// Tests write access by creating a real file in the application folder; the finally block
        /// deletes the probe file whether or not the write succeeded.
        /// </summary>
        private bool CheckUserPermission()
        {
            var tmp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "userCanWrite.txt");
            try
            {
                File.WriteAllText(tmp, "Puedo escribir");
                return true;
            } 
            catch (Exception ex)
            {
                logger.Debug(string.Format("El usuario no tiene permisos de escritura en {0}", tmp), ex);
                return false;
            }
            finally
            {
                if (File.Exists(tmp))
                {
                    File.Delete(tmp);
                }
            }
        }

        private Tracking Load()
        {
            if (!this.ExistsTracking) 
            {
                return Tracking.CreateLegacy();
            }

            // Ten attempts 50 ms apart give another holder of the exclusive lock about half a
            // second to finish; any exception, including malformed XML, is retried the same way.
            int attempts = 10;
            Exception last = null;
            while (attempts > 0) 
            {
                try
                {
                    using (var stream = ExclusiveAccessFile.OpenRead(filename))
                    {
                        var serializer = new XmlSerializer(typeof(Tracking));
                        return (Tracking)serializer.Deserialize(stream);
                    }
                }
                catch (Exception ex)
                {
                    last = ex;
                    attempts--;
                    Thread.Sleep(50);
                }
            }

            // Once all attempts fail, a legacy record is returned, and UpdateTracking then saves
            // it in place of the unreadable file.
            log.Warn("No ha sido posible cargar los datos se seguimiento, se inicializarán a valores heredados", last);
            return Tracking.CreateLegacy();
        }

        private void Save(Tracking tracking) 
        {
            // Without write permission the change is dropped and nothing is uploaded.
            if (!userCanWrite)
            {
                return;
            }

            int attempts = 10;
            Exception last = null;
            while (attempts > 0)
            {
                try
                {
                    using (var stream = ExclusiveAccessFile.OpenWrite(filename))
                    {
                        var serializer = new XmlSerializer(typeof(Tracking));
                        serializer.Serialize(stream, tracking);
                    }
                    // Runs after the using block has disposed the write stream, so the exclusive
                    // lock is already released when the upload thread reads the file back.
                    UploadChanges();
                    return;
                }
                catch (Exception ex)
                {
                    last = ex;
                    attempts--;
                    Thread.Sleep(50);
                }
            }

            log.Warn("No ha sido posible guardar los datos se seguimiento, se descartarán los cambios", last);
        }

        private bool ExistsTracking 
        {
            get { return File.Exists(this.filename); }
        }

        /// <summary>
        /// Carga el archivo de seguimiento, invoca el delegado para modificarlo y guarda los cambios.
        /// </summary>
        /// <param name="update">El delegado que realiza la actualización.</param>
        public void UpdateTracking(Action<Tracking> update)
        {
            var tracking = Load();
            update(tracking);
            Save(tracking);
        }

        public void Initialize(Tracking tracking)
        {
            // An existing file is left untouched, so a reinstall keeps the earlier Id and counts.
            if (ExistsTracking)
            {
                return;
            }

            Save(tracking);
        }

        private void UploadChanges()
        {
            // IsBackground is false, so a short-lived process such as the --uninstall run does not
            // exit until the upload finishes or fails.
            new Thread(() =>
                {
                    try
                    {
                        var request = WebRequest.Create(GetUrl());
                        // The body is the file as it stands on disk when the thread runs;
                        // ContentLength is set from the UTF-8 byte count, not the character count.
                        var bytes = Encoding.UTF8.GetBytes(ExclusiveAccessFile.ReadAllText(this.filename));
                        request.ContentLength = bytes.Length;
                        request.ContentType = "text/xml";
                        request.Method = "POST";
                        request.Timeout = (int)TimeSpan.FromSeconds(10).TotalMilliseconds;
                        using (var stream = request.GetRequestStream())
                        {
                            stream.Write(bytes, 0, bytes.Length);
                        }
                        // The response is fetched only to complete the request and is disposed
                        // unread; a failure is logged and not retried.
                        using (request.GetResponse()) { }
                    }
                    catch (Exception ex)
                    {
                        logger.Error("No se ha podido actualizar los cambios", ex);
                    }
                }){ IsBackground = false, Name = "TrackingPersister" }.Start();
        }

        private static string GetUrl()
        {
            // When ut.url exists, its whole text is used as the URL instead of the built-in
            // address.
            if (!File.Exists("ut.url"))
            {
                return "http://usage-server.example:88/tracker/ut.aspx";
            }
            return ExclusiveAccessFile.ReadAllText("ut.url");
        }
    }
}
