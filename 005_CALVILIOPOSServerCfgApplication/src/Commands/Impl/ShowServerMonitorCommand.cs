/*
 * The command chosen when the application starts with no arguments; it hands control to the
 * injected server monitor presenter.
 */
using CALVILIO.POS.ServerCfgApplication.Management.Monitor;
namespace CALVILIO.POS.ServerCfgApplication.Commands.Impl
{
    public class ShowServerMonitorCommand : ICommand
    {
        private readonly IServerMonitorPresenter presenter;

        public ShowServerMonitorCommand(IServerMonitorPresenter presenter)
        {
            this.presenter = presenter;
        }
        public void Execute()
        {
            presenter.Run();
        }
    }
}
