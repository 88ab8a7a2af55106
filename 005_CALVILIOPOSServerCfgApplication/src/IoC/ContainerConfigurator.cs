/*
 * Builds the Windsor container for the server configuration application. The new container is
 * passed to an Init call before anything is registered. Default implementations for message
 * creation, the bus, upgrade notification and socket exception handling are registered next,
 * followed by a fixed series of installers. A handler selector is added last. The container lives
 * only in a local variable, so this method neither returns nor stores it.
 */
namespace CALVILIO.POS.ServerCfgApplication.IoC {
    using Castle.MicroKernel;
    using Castle.MicroKernel.Resolvers.SpecializedResolvers;
    using Castle.Windsor;

    using CALVILIO.POS.ApplicationCore.CastleInstallers;
    using CALVILIO.POS.ApplicationCore.ExceptionHandling;
    using CALVILIO.POS.ApplicationCore.IoC;
    using CALVILIO.POS.ApplicationCore.Services;
    using CALVILIO.POS.ApplicationCore.Services.Impl;
    using CALVILIO.POS.Infrastructure;
    using CALVILIO.POS.Infrastructure.CastleHandlerSelectors;
    using CALVILIO.POS.Infrastructure.Configuration;
    using CALVILIO.POS.Infrastructure.Extensions;
    using CALVILIO.POS.Infrastructure.Update;
    using CALVILIO.POS.Infrastructure.Update.Impl;

    using CALVILIO.POS.Bus;
    using CALVILIO.POS.Infrastructure.Configuration.Impl;
    using CALVILIO.POS.ServerCfgApplication.ExceptionHandling;
    using System.Net.Sockets;


    public class ContainerConfigurator {
        public void ConfigureContainer() {
            var container = new WindsorContainer();
            CALVILIO.Stack.Castle.IoC.Init(container);

            // All registrations run inside the scope returned by OptimizeDependencyResolution, and
            // the kernel must be a DefaultKernel or the cast throws InvalidCastException.
            using (((DefaultKernel)container.Kernel).OptimizeDependencyResolution()) {
                container.Install(new LogInstaller());

                // These defaults are registered before any installer runs, so they are already in
                // the container when the installers execute.
                container.RegisterDefault<IMessageFactory, ServerMessageFactory>();
                container.RegisterDefault<IBus, BusProxy>();
                container.RegisterDefault<IBusProxyConfigurationProvider, LocalBusProxyConfigurationProvider>();
                container.RegisterDefault<IUpgradeAvailableNotifier, ServerUpgradeAvailableNotifier>();
                container.RegisterDefault<IExceptionPolicy<SocketException>, SocketExceptionPolicy>();
                container.Install(new ServerCfgInstaller());
                container.Install(new InfrastructureInstaller());
                container.Install(new CALVILIOCommonInstaller());
                container.Install(new CALVILIOWindowsInstaller());
                container.Install(new CoreServicesInstaller());
                container.Install(new CoreUIInstaller());
                container.Install(new ServerServicesInstaller());
                container.Install(new MappersInstaller());
                container.Install(new LocalizationInstaller());
                container.Install(new ScaleSystemInstaller());
            }

            // The selector is added only after every installer has completed, outside the
            // optimization scope.
            container.Kernel.AddHandlerSelector(new ComponentByBuildTypeSelector());
        }
    }
}
