/*
 * Maps command-line arguments to a command type and resolves that type through the IoC container.
 * An empty argument list selects the server monitor. An unknown first argument, or --retail with
 * no store name, selects help. Otherwise the first argument is looked up in a fixed switch table.
 * When a second argument exists, it is lowercased and handed to the container as a storeName
 * dependency.
 */
#region

using System;
using System.Collections.Generic;
using CALVILIO.Stack.Castle;

#endregion

namespace CALVILIO.POS.ServerCfgApplication.Commands.Impl
{
    public class CommandFactory : ICommandFactory
    {
        /// <summary>
        /// Keys use the default case-sensitive comparer, so "--Empty" is not found and ends up as
        /// help.
        /// </summary>
        private readonly Dictionary<string, Type> commandTypes;

        public CommandFactory()
        {
            commandTypes = new Dictionary<string, Type>
                               {
                                   {"--empty", typeof (CreateEmptyDBCommand)},
                                   {"--load-test", typeof (CreateLoadTestDBCommand)},
                                   {"--retail", typeof (CreateRetailDBCommand)},
                                   {"--help", typeof (ShowHelpCommand)}
                               };
        }

        #region ICommandFactory Members

        public Type GetCommandTypeFromCommandLineArguments(string[] commandLineArguments)
        {
            // si no hay argumentos lanzamos el configurador
            if (commandLineArguments.Length == 0)
            {
                return typeof (ShowServerMonitorCommand);
            }

            // determinamos que comando se ha especificado
            if (!commandTypes.ContainsKey(commandLineArguments[0]))
            {
                return typeof (ShowHelpCommand);
            }

            var result = commandTypes[commandLineArguments[0]];

            // --retail needs the store name as its second argument: ["--retail"] gives help, while
            // ["--retail", "Shop"] keeps the retail command.
            if (result == typeof (CreateRetailDBCommand) && commandLineArguments.Length <= 1)
            {
                return typeof (ShowHelpCommand);
            }

            return result;
        }


        public ICommand CreateCommandFromCommandLineArguments(string[] commandLineArguments)
        {
            Type commandType = GetCommandTypeFromCommandLineArguments(commandLineArguments);

            // Any second argument, even after --empty or --help, is lowercased and offered as
            // storeName; of the commands here, only CreateRetailDBCommand takes that parameter.
            // For example, "Shop" arrives as "shop".
            object result = commandLineArguments.Length > 1
                                ? global::CALVILIO.Stack.Castle.IoC.Container.Resolve(commandType, new {storeName = commandLineArguments[1].ToLower()})
                                : global::CALVILIO.Stack.Castle.IoC.Resolve(commandType);

            return (ICommand) result;
        }

        #endregion
    }
}
