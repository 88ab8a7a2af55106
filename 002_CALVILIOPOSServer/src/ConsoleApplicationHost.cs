using System;
using System.Threading;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Server.Services.Impl;

namespace CALVILIO.POS.Server
{
    /// <summary>
    /// Inicializador del servidor ejecutado en modo consola
    /// </summary>
    public class ConsoleApplicationHost: IApplicationHost
    {
        private ApplicationController controller;

        /// <summary>
        /// Método invocado para lanzar la aplicación.
        /// </summary>
        public void StartApplication()
        {
            // The controller starts on a pool thread so the console can wait for ENTER meanwhile.
            controller = new ApplicationController(this, new EnvironmentChecker());
            ThreadPool.QueueUserWorkItem(x => controller.Start());
            Console.Out.WriteLine("Servidor iniciado. Presione <ENTER> para salir");
            Console.ReadLine();
            controller.Stop("Servidor detenido correctamente.");
        }

        /// <summary>
        /// Método invocado cuando se produce un error no recuperable.
        /// </summary>
        /// <param name="stopMessage">Mensaje de error</param>
        public void StopApplication(string stopMessage)
        {
            // Waits for ENTER so the message stays visible, then stops and exits with code -1.
            Console.Out.WriteLine(string.Format("Error fatal al ejecutar el servidor: {0}", stopMessage));
            Console.ReadLine();
            controller.Stop(stopMessage);
            Environment.Exit(-1);
        }
    }
}
