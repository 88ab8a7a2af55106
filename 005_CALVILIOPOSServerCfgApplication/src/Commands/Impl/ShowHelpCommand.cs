/*
 * Shows a usage message box, titled with the localized warning text, explaining how to run the
 * application with or without switches.
 */
#region

using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;

#endregion

namespace CALVILIO.POS.ServerCfgApplication.Commands.Impl
{
    public class ShowHelpCommand : ICommand
    {
        #region ICommand Members

        public void Execute()
        {
            MessageBox.Show(HELP_MESSAGE, Localize.Text(Res.Common.WARNING), MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
        }

        #endregion

        /// <summary>
        /// Describes only --empty and --retail &lt;store_name&gt;; CommandFactory also maps
        /// --load-test and --help.
        /// </summary>
        private const string HELP_MESSAGE =
            @"Debe ejecutar esta aplicación sin parámetros para acceder a la pantalla de configuración o 
utilizar alguno de los siguientes parámetros:

    --empty : genera una base de datos vacía
    --retail <store_name>: genera una base de datos de ejemplo con <store_name> como almacén de retail
";
    }
}
