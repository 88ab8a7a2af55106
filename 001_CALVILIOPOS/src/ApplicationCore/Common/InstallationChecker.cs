using System;
using System.Linq;
using System.IO;
using CALVILIO.POS.Common.Localization;
using System.Windows.Forms;
using CALVILIO.POS.Common;
using FirebirdSql.Data.FirebirdClient;
using CALVILIO.Common.System.Impl;

namespace CALVILIO.POS.ApplicationCore.Common
{
    /// <summary>
    /// Decides at startup whether the local Firebird database is usable and, when it is not, hands
    /// setup over to the wizard.
    /// </summary>
    public static class InstallationChecker
    {
        public const string CONNECTION_STRING = "ServerType=1;" +
            "User=SYSDBA;" +
            "Password=<db-password>;" + 
            "Database=igtposretail.fdb;";

        /// <summary>
        /// Comprueba si la base de datos existe, y si existe comprueba que tenga las 
        /// tablas básicas. En caso de no existir, elimina la base de datos vacía y ejecuta
        /// el Wizard.
        /// </summary>
        public static bool WizardIsLaunched()
        {
            // For the build types handled by the first action nothing is checked, so the result
            // stays false and no wizard ever runs.
            bool isLaunched = false;
            BuildType.Current.DoTheRightThing(() =>
                {
                    // Nothing to check for this build types
                    isLaunched = false;  
                },
                () =>
                {
                    string appPath = AppDomain.CurrentDomain.BaseDirectory;
                    string dataBasePath = Path.Combine(appPath, "igtposretail.fdb");

                    // File.Exists short-circuits, so ExistTicketTable only opens a connection when
                    // the database file is present.
                    bool isDatabaseValid = File.Exists(dataBasePath) && ExistTicketTable();
                    if (isDatabaseValid)
                        return;

                    // En caso de no existir la tabla TICKET, eliminamos la base de datos por completo.
                    FbConnection.ClearAllPools();
                    // Pools were cleared just above so that connections kept open by
                    // ExistTicketTable release the file before it is deleted.
                    if (File.Exists(dataBasePath))
                        File.Delete(dataBasePath);

                    string msg = Localize.Text(Res.Msg.MSG_CONFIGURE_AGORA_TO_START_APPLICATION);
                    string caption = Localize.Text(Res.Common.WARNING);
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBoxIcon icon = MessageBoxIcon.Asterisk;
                    MessageBox.Show(msg, caption, buttons, icon);

                    string pathWizard = Path.Combine(appPath, "Wizard.exe");
                    // A timeout of -1 ms waits without limit, so this call blocks until the wizard
                    // process exits.
                    new ProcessManager().RunAndWait(pathWizard, "--install", TimeSpan.FromMilliseconds(-1));
                    // Set once the wizard has been started, whatever its outcome; callers learn
                    // only that it ran.
                    isLaunched = true;
                });
            return isLaunched;
        }

        /// <summary>
        /// Comprueba si existe la tabla TICKET en la base de datos.
        /// </summary>
        /// <returns></returns>
        private static bool ExistTicketTable()
        {
            using (FbConnection cnn = new FbConnection(CONNECTION_STRING))
            {
                cnn.Open();

                using (FbCommand cmd = new FbCommand())
                {
                    cmd.Connection = cnn;
                    // RDB$RELATIONS is the Firebird system table of relations; the name is
                    // compared exactly, in upper case.
                    cmd.CommandText = "select count(*) from RDB$RELATIONS where RDB$RELATION_NAME= 'TICKET'";

                    int count = Convert.ToInt32(cmd.ExecuteScalar());
                    // Only exactly one match counts as a valid database.
                    return count == 1;
                }
            }
        }

    }
}
