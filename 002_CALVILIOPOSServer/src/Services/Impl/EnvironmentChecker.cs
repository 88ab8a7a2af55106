/*
 * Verifies at server start that its environment is ready and, after start, that the server answers
 * on its own listening port. CheckInitialEnvironment runs six steps in a fixed order, each
 * reporting progress through the callback and throwing on failure, so later steps run only after
 * earlier ones succeed. CheckBusConnectivity sends a length-prefixed protobuf state request over
 * TCP to localhost and retries up to ten times. Settings and connection strings are loaded again
 * from their stores at each use rather than kept.
 */
using System;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CALVILIO.Common.Extensions;
using CALVILIO.Common.System;
using CALVILIO.Common.System.Impl;
using CALVILIO.POS.Bus.Common;
using CALVILIO.POS.Bus.Common.Communications.Impl;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.DB.Impl;
using CALVILIO.POS.Infrastructure.Extensions;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Infrastructure.System.Impl;
using log4net;
using ProtoBuf;

namespace CALVILIO.POS.Server.Services.Impl
{
    public class EnvironmentChecker : IEnvironmentChecker
    {
        /// <summary>
        /// Number of attempts made by CheckBusConnectivity, with no pause between them.
        /// </summary>
        public const int MAX_RETRIES_ON_CHECK_CONNECTIVITY_ERROR = 10;

        private static readonly ILog log = LogManager.GetLogger(typeof (EnvironmentChecker));

        /// <summary>
        /// Comprueba que el entorno en el que se está inicializando el servidor está disponible y correctamente configurado.
        /// </summary>
        public void CheckInitialEnvironment(Action<string> report)
        {
            // Reachability is checked before the schema update; the settings refresh reads the
            // database, so it follows the update.
            EnsureBackupFolderIsAvailable(report);
            EnsureDBIsAvailable(report);
            EnsureDBIsUpdated(report);
            EnsureServerSettingsAreUpdated(report);
            EnsureIoCIsConfigured(report);
            EnsureSerializerIsReady(report);
        }

        private void EnsureBackupFolderIsAvailable(Action<string> report)
        {
            // Placeholder so the log messages name something when loading settings fails before
            // the folder is known.
            var folder = "<desconocido>";
            try
            {
                report(Localize.Text(Msg.MGS_CHECKING_BACKUP_FOLDER));
                log.Info("Comprobando carpeta de copias de seguridad...");
                IFileSystem fileSystem = new FileSystem();
                var settings = new ServerSettingsStore().Load();
                folder = settings.BackupFolder;
                fileSystem.EnsureFolderExists(folder);
                log.InfoFormat("La carpeta {0} está disponible para realizar copias de seguridad", folder);
            }
            catch (Exception e)
            {
                log.Fatal(string.Format("La carpeta {0} no está disponible para realizar copias de seguridad", folder), e);
                // Wraps any failure, from the settings load or from folder creation, in a message
                // that carries the original text.
                throw new Exception(string.Format("No se pudo acceder a la carpeta para copias de seguridad: {0}", e.Message), e);
            }
        }

        private static void EnsureSerializerIsReady(Action<string> report)
        {
            log.InfoFormat("Configurando serializador...");
            report(Localize.Text(Msg.MGS_PREPARING_SERIALIZER));
            // Set before PrepareSerializer so the prepared model uses tags inferred from member
            // names.
            Serializer.GlobalOptions.InferTagFromName = true;
            // Calcular la serialización de todos los mensajes y así agilizar el procesamiento cuando llegue algún mensaje
            Serializer.PrepareSerializer<AbstractMessage>();
        }

        /// <summary>
        /// Comprueba que la conexión con el bus se ha inicializado. 
        /// </summary>
        public void CheckBusConnectivity()
        {
            log.Info("Enviando mensaje de autocomprobación...");

            var settings = new ServerSettingsStore().Load();

            Thread.Sleep(TimeSpan.FromSeconds(2));
            log.Info("Canal de conexión creado");

            var entryAssembly = Assembly.GetEntryAssembly();
            // GetEntryAssembly is null when there is no managed entry assembly; an empty name is
            // sent then.
            var appName = entryAssembly == null ? "" : entryAssembly.GetName().Name;
            var request = new GetServerStateRequest
                {
                    Sender = new SenderDTO
                        {
                            MachineType = MachineType.Server,
                            ApplicationName = appName,
                            ApplicationVersion = Application.ProductVersion
                        }
                };

            // Attempts 1 to 10 run back to back. A success returns at once, and the tenth failure
            // logs Fatal and throws with the last error's message.
            for (int i = 1; i <= MAX_RETRIES_ON_CHECK_CONNECTIVITY_ERROR; i++)
                try
                {
                    GetResponseFromServer(settings, request);
                    return;
                }
                catch (Exception ex)
                {
                    log.Warn("No ha sido posible comprobar la conexión con el servidor. Reintentos {0}/{1}".FormatWith(i, MAX_RETRIES_ON_CHECK_CONNECTIVITY_ERROR), ex);
                    if (i == MAX_RETRIES_ON_CHECK_CONNECTIVITY_ERROR)
                    {
                        log.Fatal("No ha sido posible comprobar la conexión con el servidor. El servidor se detendrá.", ex);
                        throw new Exception(Localize.Text(Msg.MSG_TEST_CONNECTION_ERROR, ex.Message), ex);
                    }
                }
            log.Info("Servidor inicializado correctamente!!");
        }

        private static void GetResponseFromServer(ServerSettings settings, GetServerStateRequest request)
        {
            using (var client = new TcpClient())
            {
                // Each attempt gets a ten-second connection limit.
                client.Connect("localhost", settings.ListeningPort, TimeSpan.FromSeconds(10));

                using (var stream = client.GetStream())
                {
                    // Both directions use protobuf-net framing with a fixed 32-bit length prefix,
                    // which the listener must match.
                    Serializer.SerializeWithLengthPrefix(stream, request, PrefixStyle.Fixed32);
                    var response = Serializer.DeserializeWithLengthPrefix<AbstractMessage>(stream, PrefixStyle.Fixed32);
                    // A null result means no message was read; the caller's retry loop counts it
                    // as a failed attempt.
                    if (response == null) throw new Exception(Localize.Text(Msg.MSG_NOT_RESPOND_FROM_SERVER));
                }
            }
        }

        private static string GetConnectionString()
        {
            // Read on every call, so each attempt uses the currently stored connection string.
            var hibernateSettings = new HibernateSettingsStore().Load();
            return hibernateSettings.ConnectionString;
        }

        private static void EnsureDBIsAvailable(Action<string> report)
        {
            int count = 0;
            // Loops until Open succeeds, reporting progress on every attempt.
            while (true)
                try
                {
                    log.Info("Comprobando disponibilidad de base de datos...");
                    report(Localize.Text(Msg.MGS_CHECKING_CONNECTION_DB));
                    using (var cnn = new SqlConnection(GetConnectionString()))
                        cnn.Open();

                    // Leaves the loop once the connection has opened and been disposed.
                    break;
                }
                catch (Exception e)
                {
                    log.Fatal("El servidor no se puede conectar a la base de datos.", e);

                    Thread.Sleep(TimeSpan.FromSeconds(10));
                    // Twelve failures with ten-second sleeps add up to about two minutes plus
                    // connection time, then the last error's message is thrown.
                    count++;
                    // si lleva más de dos minutos que pare de reintentar...
                    if (count == 12) throw new Exception(Localize.Text(Msg.MSG_DATABASE_CONNECTION_FAILURE, e.Message), e);
                }
        }

        private void EnsureDBIsUpdated(Action<string> report)
        {
            try
            {
                log.Info("Comprobando versión de base de datos...");
                DBUpdater dbUpdater = new StandardDBUpdater(GetConnectionString(), report);
                dbUpdater.Update();
            }
            catch (Exception e)
            {
                // nos quedamos con la raiz del error
                e = e.InnerException ?? e;
                log.Fatal("El servidor no se iniciará porque no es posible actualizar la base de datos.", e);
                // The message shown uses the inner error's text after one level of unwrapping.
                throw new Exception(Localize.Text(Msg.MSG_DATABASE_UPDATE_ERROR, e.Message), e);
            }
        }

        private void EnsureServerSettingsAreUpdated(Action<string> report)
        {
            try
            {
                log.Info("Comprobando modulos activados...");
                // Runs before report, so the progress message appears only once the update has
                // succeeded.
                new ServerSettingsUpdater(new ServerSettingsStore(), new HibernateSettingsStore()).UpdateFromDB();
                report(Localize.Text(Msg.MGS_UPDATING_SERVER_SETTINGS));
            }
            catch (Exception e)
            {
                log.Fatal("El servidor no se iniciará porque no es posible actualizar el fichero de configuración.", e);
                throw new Exception(Localize.Text(Msg.MSG_SERVER_SETTINGS_UPDATE_ERROR, e.Message), e);
            }
        }

        private static void EnsureIoCIsConfigured(Action<string> report)
        {
            try
            {
                report(Localize.Text(Msg.MGS_PREPARING_COMPONENTS));
                log.Info("Inicializando contenedor...");
                IoC.Initialize();
            }
            catch (Exception e)
            {
                log.Fatal("El servidor no se iniciará porque no es posible configurar sus componentes.", e);
                // Disposes the container before rethrowing; the wrapped error then stops startup
                // like the other steps.
                IoC.Dispose();
                throw new Exception(Localize.Text(Msg.MSG_COMPONENT_REGISTRATION_ERROR, e.Message), e);
            }
        }
    }
}
