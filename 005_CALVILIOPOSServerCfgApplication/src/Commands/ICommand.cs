/*
 * Contract for a runnable command; Program calls Execute on the one it resolves.
 */
namespace CALVILIO.POS.ServerCfgApplication.Commands
{
	public interface ICommand
	{
		void Execute();
	}
}
