/*
 * Entry point: sets up logging, background machine-id generation and the global exception handler,
 * configures the container, then resolves the command factory and executes the command the
 * arguments select, logging start and end markers at Warn level.
 */
using System;
using System.Windows.Forms;
using CALVILIO.POS.ApplicationCore.Common;
using CALVILIO.POS.ServerCfgApplication.Commands;
using CALVILIO.POS.ServerCfgApplication.IoC;
using log4net;
using log4net.Config;
using CALVILIO.POS.Infrastructure.System.Impl;
using System.IO;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.ServerCfgApplication.Management.Monitor;
using CALVILIO.POS.ServerCfgApplication.Model;
using CALVILIO.POS.ServerCfgApplication.Services;
using CALVILIO.Windows.Forms;

namespace CALVILIO.POS.ServerCfgApplication
{
	internal class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			var environment = new SystemEnvironment();

			// The relative path resolves against the current working directory, which may differ
			// from the executable's folder.
			XmlConfigurator.Configure(new FileInfo("log4net.config"));
			var logger = LogManager.GetLogger(typeof(Program));
			logger.WarnFormat("------ Arrancada aplicación '{0}' - 'v{1}' ------", environment.ApplicationName, environment.ApplicationVersion);

			MachineIdGenerator.BeginBackgroundGeneration();
			new GlobalExceptionHandler(logger).AttachToUnhandledExceptions();

			// Must run before the Resolve call below, which depends on the configured container.
			new ContainerConfigurator().ConfigureContainer();

			var commandFactory = global::CALVILIO.Stack.Castle.IoC.Resolve<ICommandFactory>();
			var command = commandFactory.CreateCommandFromCommandLineArguments(args);
			// If Execute throws, the end marker below is not logged.
			command.Execute();
			logger.WarnFormat("------ Terminada aplicación '{0}' - 'v{1}' ------", environment.ApplicationName, environment.ApplicationVersion);
		}

	}
}
