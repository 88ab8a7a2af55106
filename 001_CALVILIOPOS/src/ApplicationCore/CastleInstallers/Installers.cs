/*
 * Windsor installers, each adding one group of services to the container when the container runs
 * it. LogInstaller adds a sub-resolver instead of registrations, so ILog dependencies are filled
 * in at resolve time. The common and infrastructure installers map interfaces to their
 * implementations. LocalizationInstaller registers its services and then resolves the localizer
 * factory during installation, so everything that factory needs must already be registered, or be
 * registered by it.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using CALVILIO.Common.System;
using CALVILIO.Common.System.Impl;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Impl;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.DB;
using CALVILIO.POS.Infrastructure.DB.Impl;
using CALVILIO.POS.Infrastructure.Localization;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.Stack.Castle;

namespace CALVILIO.POS.ApplicationCore.CastleInstallers
{
    public class LogInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // Windsor consults this resolver for each dependency as components are created, so it
            // has to be added before any component that takes an ILog is resolved.
            container.Kernel.Resolver.AddSubResolver(new LogResolver());
        }
    }

    public class CALVILIOCommonInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // Windsor's default singleton lifestyle means every consumer gets one shared
            // FileSystem and one shared ProcessManager.
            container.Register(
                Component.For<IFileSystem>().ImplementedBy<FileSystem>(),
                Component.For<IProcessManager>().ImplementedBy<ProcessManager>());
        }
    }

    public class InfrastructureInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<ISystemEnvironment>().ImplementedBy<SystemEnvironment>(),
                Component.For<IObjectPersister<HibernateSettings>>().ImplementedBy<HibernateSettingsStore>(),
                Component.For<IDBCreator>().ImplementedBy<DBCreator>(),
                Component.For<IImageBasePathProvider>().ImplementedBy<ImageBasePathProvider>());
        }
    }

    /// <summary>Texts follow the current thread's language, falling back to the default application language.</summary>
    public class LocalizationInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // CALVILIOCommonInstaller may already have registered IFileSystem, and Windsor rejects
            // a second FileSystem registration as a duplicate component. Adding it only when it is
            // missing lets this installer run alone or after the common one.
            if (!container.Kernel.HasComponent(typeof(IFileSystem)))
                container.Register(Component.For<IFileSystem>().ImplementedBy<FileSystem>());
            container.Register(
                Component.For<LocalizationParser>(),
                Component.For<ILanguageProvider>().ImplementedBy<LanguageProvider>(),
                Component.For<IDefaultApplicationLanguageStore>().ImplementedBy<DefaultApplicationLanguageStore>(),
                Component.For<ILanguageNameConverter>().ImplementedBy<LanguageNameConverter>(),
                Component.For<ILocalizerFactory>().ImplementedBy<LocalizerFactory>());
            // The factory is resolved once, after the registrations above, and its
            // GetCurrentThreadLocalizer is passed as a delegate, so every Localize call goes
            // through that same instance.
            Localize.Configure(container.Resolve<ILocalizerFactory>().GetCurrentThreadLocalizer);
        }
    }

    // Registrations of the monitor windows and their presenters: not written yet.
    public class CALVILIOWindowsInstaller : IWindsorInstaller { public void Install(IWindsorContainer container, IConfigurationStore store) { } }
    public class CoreServicesInstaller : IWindsorInstaller { public void Install(IWindsorContainer container, IConfigurationStore store) { } }
    public class CoreUIInstaller : IWindsorInstaller { public void Install(IWindsorContainer container, IConfigurationStore store) { } }
    public class ServerServicesInstaller : IWindsorInstaller { public void Install(IWindsorContainer container, IConfigurationStore store) { } }
    public class MappersInstaller : IWindsorInstaller { public void Install(IWindsorContainer container, IConfigurationStore store) { } }
    public class ScaleSystemInstaller : IWindsorInstaller { public void Install(IWindsorContainer container, IConfigurationStore store) { } }
}
