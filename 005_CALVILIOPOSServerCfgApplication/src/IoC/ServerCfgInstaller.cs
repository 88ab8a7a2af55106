/*
 * Registers this application's components with Windsor. A few request, settings and DAO types are
 * registered directly. Every concrete command and data loader type is registered as itself. Every
 * interface in the assembly is registered against each concrete type in the same assembly that is
 * assignable to it.
 */
namespace CALVILIO.POS.ServerCfgApplication.IoC {
    using System.Linq;

    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.SubSystems.Configuration;
    using Castle.Windsor;

    using CALVILIO.Common.Extensions;

    using CALVILIO.POS.ApplicationCore.Backup;
    using CALVILIO.POS.Bus.Licensing.Messages;
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Infrastructure.Configuration;
    using CALVILIO.POS.Persistence.Services.Impl;
    using CALVILIO.POS.Server.Services;


    public class ServerCfgInstaller : IWindsorInstaller {
        public void Install(IWindsorContainer container, IConfigurationStore store) {
            container.Register(
                Component.For<HibernateSettings>());
            container.Register(Component.For<IImageDAO>().ImplementedBy<NHImageDAO>());
            container.Register(Component.For<GetLicenseContainerRequest>());
            container.Register(Component.For<GetRegisteredModulesRequest>());
            container.Register(Component.For<GetEncryptedCustomerInformationRequest>());

            // All scanned types come from the assembly that declares Commands.ICommand, so only
            // that assembly is searched.
            var types = typeof (CALVILIO.POS.ServerCfgApplication.Commands.ICommand).Assembly.GetTypes();
            types.Where(type => type.IsConcreteType() && type.IsAssignableTo<CALVILIO.POS.ServerCfgApplication.Commands.ICommand>()).Each(type => container.Register(Component.For(type)));
            types.Where(type => type.IsConcreteType() && type.IsAssignableTo<CALVILIO.POS.ServerCfgApplication.DataLoaders.IDataLoader>()).Each(type => container.Register(Component.For(type)));

            // Pairs every interface with every type in the assembly, so 10 interfaces and 200
            // types give 2,000 pairs before the filter below.
            var services =
                from service in types
                where service.IsInterface
                from component in types
                select new {
                               service, component
                };

            var registrations =
                from a in services
                where a.component.IsConcreteType() && a.component.IsAssignableTo(a.service)
                select new {
                               a.service, implementation = a.component
                };

            // Each registration is named from the service and implementation type strings, for
            // example "A.IFoo_A.Foo". This lets one interface with several implementations
            // register each of them without a name clash.
            registrations.Each(reg => container.Register(Component
                .For(reg.service)
                .ImplementedBy(reg.implementation)
                .Named("{0}_{1}".FormatWith(reg.service, reg.implementation))));

        }
    }
}
