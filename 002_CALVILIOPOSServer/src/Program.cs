/*
 * Starts the server process. It loads log4net settings from log4net.config beside the entry
 * assembly, adds a coloured console log in debug mode, and logs the start and the system user.
 * Then it starts machine id generation in the background and hands control to an application host.
 * The host is a console host when the first argument is --debug and a Windows service host
 * otherwise. The closing log line is written once StartApplication returns.
 */
#region using

using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Server.Services.Impl;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Environment = System.Environment;


#endregion

namespace CALVILIO.POS.Server
{
    public static class Program
    {
        /// <summary>
        /// Si está arrancado en debug, se muestran los logs en consola
        /// </summary>
        private static void AddLog4NetDebugConfiguration(bool verbose)
        {

            // Each line shows the time to milliseconds, the level padded to five characters and
            // the message, for example "14:02:07,315 : INFO  : Listening".
            var layout = new PatternLayout("%date{HH:mm:ss,fff} : %-5level : %message%newline" /* http://logging.apache.org/log4net/release/sdk/log4net.Layout.PatternLayout.html*/);
            layout.ActivateOptions();

            var appender = new ColoredConsoleAppender
                               {
                                   Layout = layout
                               };

            // Each level gets its own text colour. Fatal alone also sets a background, so it shows
            // as bright white on bright red.
            appender.AddMapping(Level.Debug, null, ColoredConsoleAppender.Colors.Green);
            appender.AddMapping(Level.Info, null, ColoredConsoleAppender.Colors.White);
            appender.AddMapping(Level.Warn, null, ColoredConsoleAppender.Colors.HighIntensity | ColoredConsoleAppender.Colors.Yellow);
            appender.AddMapping(Level.Error, null, ColoredConsoleAppender.Colors.HighIntensity | ColoredConsoleAppender.Colors.Red);
            appender.AddMapping(Level.Fatal, ColoredConsoleAppender.Colors.HighIntensity | ColoredConsoleAppender.Colors.Red, ColoredConsoleAppender.Colors.HighIntensity | ColoredConsoleAppender.Colors.White);

            appender.ActivateOptions();

            ((Hierarchy)LogManager.GetRepository()).Root.AddAppender(appender);

            // Without --verbose the root level from log4net.config is kept. With it, the root
            // logger passes Debug messages on.
            if (verbose)
                ((Hierarchy)LogManager.GetRepository()).Root.Level = Level.Debug;
        }

        /// <summary>
        /// Extension helper that builds a LevelColors entry. A null backColor leaves the background
        /// at log4net's default.
        /// </summary>
        public static void AddMapping(this ColoredConsoleAppender appender, Level level, ColoredConsoleAppender.Colors? backColor, ColoredConsoleAppender.Colors foreColor)
        {
            var l = new ColoredConsoleAppender.LevelColors {Level = level, ForeColor = foreColor};
            if (backColor.HasValue) l.BackColor = backColor.Value;


            appender.AddMapping(l);
        }
        

        /// <summary>
        /// Arranca el servidor
        /// Si la aplicación se ha arrancado con un argumento --debug, el servidor sera arrancado en modo consola
        /// </summary>
        private static void Main(string[] args)
        {
            var env = new SystemEnvironment();

            // Arguments are positional: --verbose counts only as the second argument after
            // --debug, so "--verbose --debug" turns on neither mode.
            bool isDebug = args.Length > 0 && args[0] == "--debug";
            bool verbose = args.Length > 1 && args[0] == "--debug" && args[1] == "--verbose";

            //Inicializar log4Net
            var assembly = Assembly.GetEntryAssembly();
            // The path is built from the entry assembly's folder, so the file is found whatever
            // the current working directory is.
            var configFile = Path.Combine(Path.GetDirectoryName(assembly.Location), "log4net.config");
            XmlConfigurator.Configure(new FileInfo(configFile));
            //Si es modo debug activar los logs en consola
            if (isDebug)
            {
                // The console appender is added after XmlConfigurator.Configure, on top of the
                // configuration read from the file.
                AddLog4NetDebugConfiguration(verbose);
            }

            var logger = LogManager.GetLogger(typeof(Program));
            logger.WarnFormat("------ Arrancada aplicación '{0}' - 'v{1}' ------",env.ApplicationName,env.ApplicationVersion);
            logger.Info(string.Format("Usuario del sistema asociado al servidor: {0}", Environment.UserName));
            MachineIdGenerator.BeginBackgroundGeneration();

            //Arrancar el servicio de windows
            IApplicationHost host;
            if (isDebug)
            {
                logger.Debug("Ejecutando servidor en modo consola");
                host = new ConsoleApplicationHost();
            }
            else
            {
                logger.Debug("Ejecutando servidor en modo servicio");
                host = new WindowsServiceApplicationHost();
            }
            host.StartApplication();

            logger.WarnFormat("------ Terminada aplicación '{0}' - 'v{1}' ------",env.ApplicationName,env.ApplicationVersion);
        }

    }   
}
