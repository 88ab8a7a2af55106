/*
 * Builds a self-contained environment for data loaders. It creates a Windsor container with
 * repository, factory and infrastructure registrations. It then configures NHibernate from the
 * supplied settings, adds post-load and post-commit listeners, and initializes the static
 * UnitOfWork factory from that configuration. The constructor saves the current localizer store
 * first so Dispose can restore it. Dispose then releases the container and the unit-of-work
 * factory, undoing the process-wide state set up here.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using CALVILIO.Common.System;
using CALVILIO.Common.System.Impl;
using CALVILIO.POS.ApplicationCore.CastleInstallers;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.Domain.Factories.Impl;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.CastleHandlerSelectors;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Persistence.Repositories;
using CALVILIO.POS.Persistence.Services;
using CALVILIO.POS.Persistence.Services.Impl;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Castle;
using CALVILIO.Stack.Persistence;
using CALVILIO.Stack.Persistence.Impl;
using NHibernate.Event;
using Configuration = NHibernate.Cfg.Configuration;

namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
    /// <summary>
    /// Holds the container for its own lifetime and exposes two repositories resolved from it;
    /// disposing it tears down the static UnitOfWork and localization setup.
    /// </summary>
    public class DataLoaderEnvironment : IDisposable
    {
        private readonly IWindsorContainer container;
        /// <summary>
        /// Localizer store in effect before this environment existed; Dispose passes it back to
        /// Localize.Configure.
        /// </summary>
        private readonly Func<ILocalizer> originalLocalizerStore;

        public DataLoaderEnvironment(HibernateSettings hibernateSettings)
        {
            // Read before CreateContainer runs the localization installer, so the saved value is
            // the one from before this environment.
            originalLocalizerStore = Localize.LocalizerStore;
            container = CreateContainer();
            // Mappings come from the assembly that contains NHEmailingRepository; the connection
            // properties come straight from the supplied settings.
            var configuration = new Configuration()
                .SetProperty("connection.driver_class", hibernateSettings.DriverClass)
                .SetProperty("dialect", hibernateSettings.Dialect)
                .SetProperty("connection.connection_string", hibernateSettings.ConnectionString)
                .SetProperty("connection.provider", hibernateSettings.ConnectionProvider)
                .AddAssembly(typeof(NHEmailingRepository).Assembly)
                .AdaptToDialect();
            // Assigning the array replaces any post-load listeners rather than adding to them. The
            // listeners take repositories resolved from the container, so the container must
            // already exist at this point.
            configuration.EventListeners.PostLoadEventListeners = new IPostLoadEventListener[]
                                                              {
                                                                  new EscPosTemplatePostLoadListener(container.Resolve<IEscPosTemplateConfigurationRepository>()),
                                                                  new RdlTemplatePostLoadListener(container.Resolve<IRdlBodyRepository>()),
                                                                  new AdminProfilePostLoadListener(container.Resolve<ICustomPermissionRepository>())
                                                              };
            // The same listener type handles both post-commit update and post-commit delete, with
            // a separate instance for each event.
            configuration.AppendListeners(ListenerType.PostCommitUpdate, new IPostUpdateEventListener[] { new PostCommitUpdateAndDeleteOfferListener() });
            configuration.AppendListeners(ListenerType.PostCommitDelete, new IPostDeleteEventListener[] { new PostCommitUpdateAndDeleteOfferListener() });
            // Sets static state, so any UnitOfWork use elsewhere in the process now goes through
            // this configuration until Dispose releases the factory.
            UnitOfWork.Init(new NHUnitOfWorkFactory(configuration));
        }

        public IPrintTemplateRepository PrintTemplateRepository
        {
            // Resolved from the container on every access rather than stored in a field.
            get { return container.Resolve<IPrintTemplateRepository>(); }
        }

        public IEscPosTemplateConfigurationRepository TemplateConfigurationRepository
        {
            get { return container.Resolve<IEscPosTemplateConfigurationRepository>(); }
        }

        /// <summary>
        /// Restores the localizer first, then disposes the container, then the unit-of-work factory
        /// that was built from listeners holding container components.
        /// </summary>
        public void Dispose()
        {
            Localize.Configure(originalLocalizerStore);
            container.Dispose();
            UnitOfWork.DisposeUnitOfWorkFactory();
        }

        private static IWindsorContainer CreateContainer()
        {
            var container = new WindsorContainer();
            // Added before any registration so it takes part in resolving every component below.
            container.Kernel.Resolver.AddSubResolver(new LogResolver());
            // Two IQueryProvider implementations are registered. Windsor defaults to the first one
            // registered unless the handler selector added at the end picks another.
            container.Register(Component.For<IQueryProvider>().ImplementedBy<QueryProvider>());
            container.Register(Component.For<IQueryProvider>().ImplementedBy<MiniQueryProvider>());
            container.Register(Component.For<IFileSystem>().ImplementedBy<FileSystem>());
            container.Register(Component.For<ISystemEnvironment>().ImplementedBy<SystemEnvironment>());
            container.Register(Component.For<ICategoryRepository>().ImplementedBy<NHCategoryRepository>());
            container.Register(Component.For<IFamilyRepository>().ImplementedBy<NHFamilyRepository>());
            container.Register(Component.For<IUserRepository>().ImplementedBy<NHUserRepository>());
            container.Register(Component.For<ISupplierRepository>().ImplementedBy<NHSupplierRepository>());
            container.Register(Component.For<IPosRepository>().ImplementedBy<NHPosRepository>());
            container.Register(Component.For<IVatRepository>().ImplementedBy<NHVatRepository>());
            container.Register(Component.For<ICompanyRepository>().ImplementedBy<NHCompanyRepository>());
            container.Register(Component.For<IPaymentMethodRepository>().ImplementedBy<NHPaymentMethodRepository>());
            container.Register(Component.For<ITicketRepository>().ImplementedBy<NHTicketRepository>());
            container.Register(Component.For<IPrintTemplateRepository>().ImplementedBy<NHPrintTemplateRepository>());
            // The only template-configuration implementation registered here is XML-based rather
            // than NHibernate-based like most repositories.
            container.Register(Component.For<IEscPosTemplateConfigurationRepository>().ImplementedBy<XmlEscPosTemplateConfigurationRepository>());
            container.Register(Component.For<IRdlBodyRepository>().ImplementedBy<RdlBodyRepository>());
            container.Register(Component.For<ITicketFactory>().ImplementedBy<TicketFactory>());
            container.Register(Component.For<ICustomerRepository>().ImplementedBy<NHCustomerRepository>());
            container.Register(Component.For<IEmailingRepository>().ImplementedBy<NHEmailingRepository>());
            container.Register(Component.For<IImageDAO>().ImplementedBy<NHImageDAO>());
            container.Register(Component.For<IMajorGroupRepository>().ImplementedBy<NHMajorGroupRepository>());
            container.Register(Component.For<IUserProfileRepository>().ImplementedBy<NHUserProfileRepository>());
            container.Register(Component.For<ICustomPermissionRepository>().ImplementedBy<NHCustomPermissionRepository>());
            container.Install(new LocalizationInstaller());
            // Added after all registrations; it affects which handler is chosen when a service
            // with several components, such as IQueryProvider, is resolved.
            container.Kernel.AddHandlerSelector(new ComponentByBuildTypeSelector());
            return container;
        }
    }
}
