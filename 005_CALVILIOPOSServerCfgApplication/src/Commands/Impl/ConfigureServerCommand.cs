/*
 * Runs the server configuration presenter after storing an empty session in ISessionStore: no
 * permissions, zero user and POS ids and blank names.
 */
using CALVILIO.POS.ServerCfgApplication.Management.Server;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.Stack.Castle;
using CALVILIO.POS.Infrastructure.Security;
using CALVILIO.POS.Common.Restaurant;
namespace CALVILIO.POS.ServerCfgApplication.Commands.Impl
{
    public class ConfigureServerCommand : ICommand
    {
        private readonly IConfigureServerPresenter presenter;

        public ConfigureServerCommand(IConfigureServerPresenter presenter)
        {
            this.presenter = presenter;
        }
        /// <summary>
        /// Execute calls this before presenter.Run, so ISessionStore.Current is already set while
        /// the presenter runs.
        /// </summary>
        private static void InitializeSession()
        {
            SessionDTO session = new SessionDTO
            {
                Permissions = new Common.Security.Permission[0],
                PosId = 0,
                PosName = string.Empty,
                UserId = 0,
                UserName = string.Empty,
                UserPassword = string.Empty,
                TicketWhenPrint = WhenPrint.WhenNextOrder
            };
            global::CALVILIO.Stack.Castle.IoC.Resolve<ISessionStore>().Current = session;
        }
        public void Execute()
        {
            InitializeSession();

            presenter.Run();
        }
    }

}
