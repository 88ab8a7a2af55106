/*
 * Turns raw command-line arguments into the single ICommand that Program then executes.
 */
namespace CALVILIO.POS.ServerCfgApplication.Commands
{
	public interface ICommandFactory
	{
		ICommand CreateCommandFromCommandLineArguments(string[] commandLineArguments);
	}
}
