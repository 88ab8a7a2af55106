using System;
using System.Linq;
using System.Reflection;
using CALVILIO.Common.System;
using CALVILIO.Common.System.Impl;
using CALVILIO.POS.ApplicationCore.IoC;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Impl;
using CALVILIO.POS.Infrastructure.Backup;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.Crypto;
using CALVILIO.POS.Infrastructure.Crypto.Impl;
using CALVILIO.POS.Infrastructure.Licensing;
using CALVILIO.POS.Infrastructure.Localization;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Infrastructure.Update;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Castle;
using Castle.MicroKernel.Registration;
using Castle.Windsor;

namespace CALVILIO.POS.Server
{
    /// <summary>
    /// Registers the server's components: every request handler under AbstractMessageHandler of its
    /// request (transient, the bus releases it after each request), every mapper under its IMapper,
    /// the server's services, managers, DAOs, integration and scale components under their own
    /// interfaces, the repositories and DAOs of the persistence assembly, and the infrastructure
    /// the server uses. Where one service has several components, the selectors added last choose.
    /// </summary>
    public class ContainerConfigurator
    {
        private const string PERSISTENCE_ASSEMBLY = "CALVILIO.POS.Persistence";

        /// <summary>Classes of the server's assembly that are not container components.</summary>
        private static readonly Type[] NotComponents =
            {
                typeof(ApplicationController), typeof(ConsoleApplicationHost), typeof(ContainerConfigurator),
                typeof(Services.Impl.WindowsServiceApplicationHost), typeof(Services.Impl.EnvironmentChecker),
                typeof(Services.Impl.ServerState), typeof(ActiveModulesHandlerSelector), typeof(CurrentLicenseHandlerSelector)
            };

        /// <summary>Long-lived components: the bus, its host and the background managers, one each.</summary>
        private static bool IsSingleton(Type type)
        {
            return type.Name.EndsWith("Manager", StringComparison.Ordinal) || type.Name.EndsWith("Host", StringComparison.Ordinal)
                   || type == typeof(Services.Impl.Bus) || type == typeof(Services.Impl.BackupState);
        }

        public void RegisterComponents(IWindsorContainer container)
        {
            // The framework's container is the one the domain events resolve their listeners from,
            // as in the other programs' configurators.
            global::CALVILIO.Stack.Castle.IoC.Init(container);
            container.Kernel.Resolver.AddSubResolver(new LogResolver());
            var server = typeof(ContainerConfigurator).Assembly;

            container.Register(
                Classes.FromAssembly(server).BasedOn(typeof(AbstractMessageHandler<>)).WithService.Base().LifestyleTransient(),
                Classes.FromAssembly(server).BasedOn(typeof(IMapper<,>)).WithService.Base().LifestyleTransient(),
                Classes.FromAssembly(server)
                    .Where(t => !IsHandlerOrMapper(t) && !NotComponents.Contains(t) && OwnInterfaces(t).Any())
                    .WithService.Select((t, b) => OwnInterfaces(t))
                    .Configure(c => { if (IsSingleton(c.Implementation)) c.LifestyleSingleton(); else c.LifestyleTransient(); }));

            // The integration services' factory resolves each importer and exporter by its class.
            container.Register(
                Classes.FromAssembly(server)
                    .Where(t => t.Namespace == typeof(IntegrationServices.Impl.XmlIntegrationService).Namespace && t.Name.StartsWith("Xml", StringComparison.Ordinal) && (t.Name.EndsWith("Importer", StringComparison.Ordinal) || t.Name.EndsWith("Exporter", StringComparison.Ordinal)) && !t.IsAbstract)
                    .WithService.Self().Configure(c => c.Named(c.Implementation.FullName + "#self")).LifestyleTransient());

            var persistence = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == PERSISTENCE_ASSEMBLY)
                              ?? Assembly.Load(PERSISTENCE_ASSEMBLY);
            container.Register(
                Classes.FromAssembly(persistence)
                    .Where(t => OwnInterfaces(t).Any())
                    .WithService.Select((t, b) => OwnInterfaces(t))
                    .LifestyleTransient());

            container.Register(
                Component.For<IFileSystem>().ImplementedBy<FileSystem>(),
                Component.For<IObjectPersister<ServerSettings>>().ImplementedBy<ServerSettingsStore>(),
                Component.For<IObjectPersister<HibernateSettings>>().ImplementedBy<HibernateSettingsStore>(),
                Component.For<ICryptoServiceProvider>().ImplementedBy<CryptoServiceProvider>(),
                Component.For<IBackupService>().ImplementedBy<PostgreSqlBackupService>(),
                Component.For<IUpgradeAvailableNotifier>().ImplementedBy<ServerUpgradeAvailableNotifier>(),
                Component.For<ISystemEnvironment>().ImplementedBy<SystemEnvironment>(),
                Component.For<ILanguageProvider>().ImplementedBy<LanguageProvider>(),
                Component.For<LocalizationParser>(),
                Component.For<IDefaultApplicationLanguageStore>().ImplementedBy<DefaultApplicationLanguageStore>(),
                Component.For<ILanguageNameConverter>().ImplementedBy<LanguageNameConverter>(),
                Component.For<ILocalizerFactory>().ImplementedBy<LocalizerFactory>(),
                Component.For<Stack.Persistence.IXsdValidator>().ImplementedBy<Stack.Persistence.Impl.XsdValidator>(),
                Component.For<Domain.Factories.ITicketFactory>().ImplementedBy<Domain.Factories.Impl.TicketFactory>(),
                // The payments service the print data factories are given; a server implementation, registered above, comes first.
                Component.For<Domain.Services.IZapperService>().ImplementedBy<Domain.Services.Impl.NullZapperService>(),
                Component.For<Infrastructure.Printing.IPrinterManager>().ImplementedBy<Infrastructure.Printing.Impl.PrinterManager>());

            // The texts follow the language of the request being served (the bus sets it on the
            // thread's localizer); IoC.Dispose puts back the process-wide localizer.
            Localize.Configure(container.Resolve<ILocalizerFactory>().GetCurrentThreadLocalizer);
        }

        /// <summary>The licences of the application folder, and the manager that hands out their seats.</summary>
        public void ConfigureLicenseSystem(IWindsorContainer container)
        {
            container.Register(
                Component.For<LicenseContainer>().DependsOn(Dependency.OnValue("folder", AppDomain.CurrentDomain.BaseDirectory)),
                Component.For<ILicenseManager>().ImplementedBy<LicenseManager>());
        }

        public void AddHandlerSelectorForActiveModules(IWindsorContainer container)
        {
            container.Kernel.AddHandlerSelector(new ActiveModulesHandlerSelector(container.Resolve<IObjectPersister<ServerSettings>>().Load()));
        }

        public void AddHandlerSelectorForCurrentLicense(IWindsorContainer container)
        {
            container.Kernel.AddHandlerSelector(new CurrentLicenseHandlerSelector(container.Resolve<LicenseContainer>()));
        }

        private static bool IsHandlerOrMapper(Type type)
        {
            return type.GetInterfaces().Any(i => i == typeof(Handlers.IMessageHandler)
                                                 || (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMapper<,>)));
        }

        /// <summary>The product's own interfaces a class implements (not the libraries' ones).</summary>
        private static Type[] OwnInterfaces(Type type)
        {
            return type.GetInterfaces().Where(i => i.Namespace != null && i.Namespace.StartsWith("CALVILIO.", StringComparison.Ordinal)).ToArray();
        }
    }
}
