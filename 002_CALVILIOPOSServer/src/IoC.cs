#region using

using System;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.POS.Server.Services.Impl;
using NHibernate.Cfg;
using NHibernate.Event;
using CALVILIO.Stack.Persistence;

#endregion

namespace CALVILIO.POS.Server
{
    /// <summary>
    /// IoC: <para />
    /// 
    /// - Inicializa el IoC y la unidad de trabajo. <para />
    /// - Proporciona la comodidad de tener un contenedor estático y global. <para />
    /// </summary>
    public static class IoC
    {
        /// <summary>
        /// Global container, set on each initialize call and used by Resolve and Dispose.
        /// </summary>
        public static Castle.Windsor.IWindsorContainer Container { get; private set; }


        /// <summary>
        /// Inicializa el componente IoC con la configuración por defecto.
        /// </summary>
        public static void Initialize()
        {
            Initialize(new Castle.Windsor.WindsorContainer(), HibernateSettingsStore.DefaultNHibernateConfigurationFile);
        }

        /// <summary>
        /// Inicializa el componente IoC y todos los componentes registrados en el contenedor
        /// </summary>
        /// <param name="preConfiguredContainer">Un contenedor preconfigurado</param>
        /// <param name="nhibernateConfigurationFile"> Ruta donde se encuentra el fichero de configuración de nhibernate</param>
        private static void Initialize(Castle.Windsor.IWindsorContainer preConfiguredContainer, string nhibernateConfigurationFile)
        {
            if (preConfiguredContainer == null) throw new ArgumentNullException("preConfiguredContainer");

            if (string.IsNullOrEmpty(nhibernateConfigurationFile))
                throw new ArgumentException("el fichero de configuración no puede ser null ni vacío");


            // The post-load listeners need repositories resolved from the container, so the unit
            // of work is configured inside ConfigureContainerAndUnitOfWork after registration
            // rather than here.
            ConfigureContainerAndUnitOfWork(preConfiguredContainer, (escPosConfigurationRepository, rdlBodyRepository, customPermissionRepository) => 
                new UnitOfWorkConfigurator().Configure(
                    nhibernateConfigurationFile,
                    new IPostLoadEventListener[] {new EscPosTemplatePostLoadListener(escPosConfigurationRepository),
                                                  new RdlTemplatePostLoadListener(rdlBodyRepository),
                                                  new AdminProfilePostLoadListener(customPermissionRepository)}));
        }

        /// <summary>
        /// Inicializa el componente IoC para pruebas con la configuración.
        /// </summary>
        /// <param name="preConfiguredContainer">Un contenedor preconfigurado</param>
        /// <param name="configuration">configuración de aceso a BBDD de NH</param>
        public static void InitializeFromTest(Castle.Windsor.IWindsorContainer preConfiguredContainer, Configuration configuration)
        {
            if (preConfiguredContainer == null) throw new ArgumentNullException("preConfiguredContainer");
            if (configuration == null) throw new ArgumentNullException("configuration");

            ConfigureContainerAndUnitOfWork(preConfiguredContainer, 
                (escPosConfigurationRepository, rdlBodyRepository, customPermissionRepository) => 
                    new UnitOfWorkConfigurator().Configure(configuration, 
                        new IPostLoadEventListener[] {
                            new EscPosTemplatePostLoadListener(escPosConfigurationRepository),
                            new RdlTemplatePostLoadListener(rdlBodyRepository),
                            new AdminProfilePostLoadListener(customPermissionRepository)}));
        }



        /// <summary>
        /// Order matters: components must be registered before the three repositories can be
        /// resolved for the listeners, and the unit of work is configured before the license system
        /// and the handler selectors are added.
        /// </summary>
        private static void ConfigureContainerAndUnitOfWork(Castle.Windsor.IWindsorContainer preConfiguredContainer, Action<IEscPosTemplateConfigurationRepository, IRdlBodyRepository, ICustomPermissionRepository> configureUnitOfWork)
        {
            // Container is assigned first because Resolve reads the static property.
            Container = preConfiguredContainer;

            var configurator = new ContainerConfigurator();
            configurator.RegisterComponents(Container);

            configureUnitOfWork(Resolve<IEscPosTemplateConfigurationRepository>(), Resolve<IRdlBodyRepository>(), Resolve<ICustomPermissionRepository>());

            configurator.ConfigureLicenseSystem(Container);
            configurator.AddHandlerSelectorForActiveModules(Container);
            configurator.AddHandlerSelectorForCurrentLicense(Container);
        }


        public static object Resolve(Type type)
        {
            return Container.Resolve(type);
        }

        /// <summary>
        /// Throws if called before Initialize, since Container is still null.
        /// </summary>
        public static T Resolve<T>()
        {
            return Container.Resolve<T>();
        }


        /// <summary>
        /// Hace un dispose del contenedor 
        /// </summary>
        public static void Dispose()
        {
            // Disposes the container, then the unit of work factory, then resets localization, so
            // a later Initialize starts from defaults.
            if (Container == null) throw new InvalidOperationException("No se puede hacer un Dispose de IoC porque el contenedor no ha sido inicializado previamente");
            
            Container.Dispose();
            UnitOfWork.DisposeUnitOfWorkFactory();
            Localize.ResetToDefaultConfiguration();
        }


    }
}
