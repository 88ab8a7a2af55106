/*
 * Confirms that the configured database accepts a connection and that at least one system printer
 * exists. Check runs the database test first and then the printer test. Any exception from either
 * is turned into an error message box owned by the given control, and Check returns false; it
 * returns true only when both tests pass. The connection string comes from the
 * HibernateSettingsStore passed to the constructor and is reloaded on every connection attempt.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Wizard.Services.Impl;

namespace CALVILIO.POS.Wizard
{
    public class EnvironmentChecker
    {
        readonly HibernateSettingsStore store;

        public EnvironmentChecker(HibernateSettingsStore store)
        {
            this.store = store;
        }

        public bool Check(Control splashScreen)
        {
            try
            {
                EnsureCanConnectToDB();
                EnsureThereAreAtLeastOnePrinter();
                return true;
            }
            catch (Exception ex)
            {
                // Marshalled through UIThreadChecker because InitializationController calls Check
                // from a thread-pool thread, while splashScreen belongs to the UI thread.
                UIThreadChecker.Invoke(() => MessageBox.Show(splashScreen, 
                        Localize.Text(Res.Msg.MSG_WIZARD_ERROR, ex.Message),
                        Localize.Text(Res.Common.WARNING), 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error)
                    );
                return false;
            }
        }

        static void EnsureThereAreAtLeastOnePrinter()
        {
            var printers = new PrinterProvider().GetSystemPrinters();

            if (printers.Length == 0)
            {
                throw new ApplicationException(Localize.Text(Res.Msg.MSG_THERE_ARE_NOT_PRINTERS));
            }
        }

        //checks for agora service
        static void EnsureAgoraServiceIsInstalled()
        {
            var serviceManager = new ServiceControlManager();

            if (!serviceManager.IsInstalled("Ágora Retail"))
            {
                throw new InvalidOperationException(Localize.Text(Res.Msg.MSG_AGORA_SERVICE_IS_NOT_INSTALLED, "Ágora Retail"));
            }
        }

        public void EnsureCanConnectToDB()
        {
            // Allows up to 10 attempts. Each DbException lowers the counter and the loop retries
            // after a 10 ms pause; the tenth failure wraps that error's message in an
            // ApplicationException, which Check shows. Exceptions other than DbException leave the
            // loop at once.
            int retries = 10;
            while (true)
            {
                try
                {
                    var settings = store.Load();
                    Func<IDbConnection> def = () => new SqlConnection(settings.ConnectionString);
                    Func<IDbConnection> ifb = () => new FbConnection(settings.ConnectionString);

                    // Choose picks the SQL Server or the Firebird connection factory by build
                    // type; the connection is only opened, then disposed straight away.
                    using (var connection = BuildType.Current.Choose(def, ifb))
                    {
                        connection.Open();
                    }
                    break;
                }
                catch (DbException ex)
                {
                    retries--;
                    if (retries <= 0)
                    {
                        throw new ApplicationException(Localize.Text(Res.Msg.MSG_CANNOT_CONNECT_TO_DATABASE, ex.Message));
                    }

                    Thread.Sleep(10);
                }
            }
        }
    }
}
