using System;
using System.Linq;
using System.IO;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure.Proxies;
using System.Windows.Forms;
using System.Diagnostics;
using FirebirdSql.Data.FirebirdClient;
using CALVILIO.POS.Common;

namespace CALVILIO.POS.MenuApplication.Mini
{
    /// <summary>
    /// Clase estática que se ocupa de la gestión de las versiones Demo. 
    /// Actúa o calcula los días restantes de ejecución, así como de iniciar 
    /// los asistentes para activar la licenca o resetear la vestión Demo.
    /// La clase das los datos necesarios a través de estas propiedades.
    /// </summary>
    public static class DemoManager
    {
        /// <summary>
        /// Must point at the same database as InstallationChecker for the trial count to match the
        /// installed data.
        /// </summary>
        private const string connectionString = "ServerType=1;" +
                                                "User=SYSDBA;" +
                                                "Password=<db-password>;" +
                                                "Database=igtposretail.fdb;";

        /// <summary>
        /// Both fields are computed once on first use of the class, so a change of day is only
        /// reflected after a restart.
        /// </summary>
        private static readonly int daysToExpire;
        private static readonly bool isDemo;

        /// <summary>
        /// Static constructor
        /// </summary>
        static DemoManager()
        {
            // Nos vemos si hay algún archivo de licencia que no es de demo
            string[] files = Directory.GetFiles(WorkingPath, "lic_*.xml");

            // Demo only when exactly one lic_*.xml file exists and its path contains this key; no
            // files or several files count as not demo.
            isDemo = files.Count() == 1 && files.First().Contains("00000-00000-00000-00000-00000");

            // Runs inside the static constructor: if the database cannot be opened, every later
            // use of DemoManager throws TypeInitializationException for the rest of the process.
            using (FbConnection cnn = new FbConnection(connectionString))
            {
                cnn.Open();

                using (FbCommand cmd = new FbCommand())
                {
                    cmd.Connection = cnn;
                    // MIN over an empty table yields NULL, which arrives as DBNull.
                    cmd.CommandText = "select Min(CreationDate) from Ticket";

                    // Sacamos la fecha mínima 
                    DateTime installationDate = GetInstallationDate(cmd.ExecuteScalar());

                    // Example: first ticket 10 days ago at 12:00 gives 20.5 days left, which
                    // rounds to 20 (Math.Round on decimal rounds half to even). After expiry the
                    // value goes negative.
                    daysToExpire = (int)Math.Round((decimal)(installationDate.AddDays(30).Subtract(DateTime.Today)).TotalDays, 0);
                }
            }
        }

        /// <summary>
        /// Carpeta de trabajo
        /// </summary>
        private static string WorkingPath
        {
            get
            {
                // Retrieves the application local path
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// Propiedad que indica si la aplicación está en modo demo
        /// </summary>
        public static bool IsDemo
        {
            get { return isDemo; }
        }

        /// <summary>
        /// Propiedad que indica cuántos días faltan para la expriración de la licencia
        /// </summary>
        public static int DaysToExpire
        {
            get { return daysToExpire; }
        }

        /// <summary>
        /// Método para invocar por parte de la interfaz a la venta de licencias, entrando
        /// directamente desde una web.
        /// </summary>
        public static void BuyLicense()
        {
            Process.Start("http://www.vendor-site.example");
        }

        /// <summary>
        /// Método para invocar por parte de la interfaz del asistente de activación de la licencia
        /// </summary>
        public static void ReactivateDemo()
        {
            // Inicia el wizard de reseteo
            Process.Start(Path.Combine(WorkingPath, "Wizard.exe"));
        }

        /// <summary>
        /// Método estático que devuelve la fecha de instalación en base a información de la 
        /// base de datos.
        /// </summary>
        /// <param name="result">Resultado del comando en la BBDD</param>
        /// <returns></returns>
        private static DateTime GetInstallationDate(object result)
        {
            // Se ha procedido a crear un ticket de pruebas?
            if (result != DBNull.Value)
                return Convert.ToDateTime(result);

            // With no tickets the trial counts from today, so the full 30 days remain until the
            // first ticket is created.
            return DateTime.Today;
        }

        /// <summary>
        /// Método para activar la licencia a través del AgoraAdmin
        /// </summary>
        public static void ActivateLicense()
        {
            // Started without waiting, unlike the install wizard in InstallationChecker.
            Process.Start(Path.Combine(WorkingPath, "AgoraAdmin.exe"));
        }

    }
}
