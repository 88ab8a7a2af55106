/*
 * Builds the Castle Windsor container that the wizard resolves everything from. Configure()
 * creates a new WindsorContainer and passes it to Configure(container). That overload makes it the
 * global IoC container, applies an optional XML configuration file, runs the shared application
 * installers, and then registers the wizard's own loaders, database creators, factories, pages,
 * presenters, controller, workflow and view. All of this runs inside an
 * optimized-dependency-resolution scope on the kernel, and a handler selector is added last.
 */
using CALVILIO.POS.Infrastructure;
using CALVILIO.POS.Wizard.Services;
using CALVILIO.POS.Wizard.UI;
using CALVILIO.POS.Wizard.UI.Pages;
using CALVILIO.POS.Wizard.UI.WorkFlow;
using System;
using Castle.Windsor;
using CALVILIO.POS.AdminApplication.CastleInstallers;
using CALVILIO.POS.ApplicationCore.CastleInstallers;
using CALVILIO.POS.Domain.Factories;
using CALVILIO.POS.ServerCfgApplication.DataLoaders;
using CALVILIO.POS.ServerCfgApplication.Services;
using CALVILIO.POS.ServerCfgApplication.Services.Impl;
using CALVILIO.Stack.Castle;
using CALVILIO.POS.Wizard.Services.Impl;
using CALVILIO.POS.Wizard.UI.Presenter;
using CALVILIO.POS.Wizard.ViewModel;
using System.Linq;
using Castle.Core;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Infrastructure.Extensions;

namespace CALVILIO.POS.Wizard
{
    public class ContainerConfigurator
    {
        /// <summary>
        /// File name handed to InstallOptionalConfigurationFrom; it is applied before any installer
        /// runs.
        /// </summary>
        const string OPTIONAL_CONFIGURATION_FILE = "wizard.castle.xml";
        
        public void Configure()
        {
            // The new container is not returned; once the call ends it is reached through IoC.
            var container = new WindsorContainer();
            Configure(container);
        }
        
        public void Configure(IWindsorContainer container)
        {
            // IoC.Init must come first so the static IoC accessor points at this container;
            // InitializationController resolves through IoC right after Configure returns.
            IoC.Init(container);
            container.InstallOptionalConfigurationFrom(OPTIONAL_CONFIGURATION_FILE);

            // The kernel is cast to DefaultKernel, so a container passed in with another kernel
            // type makes this cast throw InvalidCastException; the returned scope is disposed only
            // after every registration below.
            using (((DefaultKernel)container.Kernel).OptimizeDependencyResolution())
            {
                container.Install(new POS.ApplicationCore.CastleInstallers.LogInstaller());
                // The wizard supplies its own IDocumentPrintDataFactory implementation, registered
                // right after logging and before the other installers.
                container.RegisterDefault<IDocumentPrintDataFactory, WizardDocumentPrintDataFactory>();
                container.Install(new POS.ApplicationCore.CastleInstallers.CALVILIOCommonInstaller());
                container.Install(new POS.ApplicationCore.CastleInstallers.DomainServicesInstaller());
                container.Install(new POS.ApplicationCore.CastleInstallers.PersistenceInstaller());
                container.Install(new POS.ApplicationCore.CastleInstallers.InfrastructureInstaller());
                container.Install(new POS.ApplicationCore.CastleInstallers.CALVILIOWindowsInstaller());
                container.Install(new POS.ApplicationCore.CastleInstallers.CoreServicesInstaller());
                container.Install(new POS.ApplicationCore.CastleInstallers.CoreUIInstaller());
                container.Install(new POS.ApplicationCore.CastleInstallers.MappersInstaller());
                container.Install(new POS.ApplicationCore.CastleInstallers.ServerServicesInstaller());
                container.Install(new AdminServicesInstaller());
                container.Install(new POS.ApplicationCore.CastleInstallers.LocalizationInstaller());
                container.Install(new POS.ApplicationCore.CastleInstallers.ScaleSystemInstaller());

                container.Register(
                    Component.For<IImageIdProvider>()
                        .ImplementedBy<ImageIdProvider>()
                    );

                // Registered as a concrete class with no interface; DefaultDataLoader below is
                // resolved by class in InitializationController.CreateInitialDB.
                container.Register(
                    Component.For<RetailDataLoader>()
                    );

                container.Register(
                    Component.For<DefaultDataLoader>()
                    );

                container.Register(
                    Component.For<IDefaultVatProvider>()
                        .ImplementedBy<DefaultVatProvider>()
                    );

                // The three creators are registered by concrete type because
                // WizardDBCreatorFactory resolves each by class according to WizardState.Mode.
                container.Register(
                    Component.For<DemoWizardDBCreator>()
                    );

                container.Register(
                    Component.For<CustomWizardDBCreator>()
                    );

                container.Register(
                    Component.For<ImportWizardDBCreator>()
                    );

                // Convention registration: every type in the assembly holding
                // IWizardDBCreatorFactory whose namespace ends in .Impl is exposed under those of
                // its services that sit under the CALVILIO.POS.Wizard namespace.
                container.Register(
                    AllTypes.FromAssemblyContaining<IWizardDBCreatorFactory>()
                        .Where(t => t.NamespaceEndsWith(".Impl"))
                        .WithService.Select(Service.IsUnderNamespace("CALVILIO.POS.Wizard"))
                    );

                // Registers every class whose name ends in Page or Presenter, except classes
                // declared directly in UI.Pages. Each is exposed only under its interfaces from
                // sub-namespaces of UI.Pages, so interfaces declared in UI.Pages itself are never
                // used as services here.
                container.Register(
                    AllTypes.FromAssemblyContaining<ContainerConfigurator>()
                        .Where(t => t.Name.EndsWith("Page") || t.Name.EndsWith("Presenter"))
                        .Unless(t => t.Namespace == "CALVILIO.POS.Wizard.UI.Pages")
                        .WithService.Select((type, basedOn) => type.GetInterfaces().Where(x => x.IsUnderNamespace("CALVILIO.POS.Wizard.UI.Pages") && x.Namespace != "CALVILIO.POS.Wizard.UI.Pages"))
                    );

                container.Register(
                    Component.For<IWizardController>()
                        .ImplementedBy<WizardController>()
                    );

                container.Register(
                    Component.For<IWorkFlow<IWizardPagePresenter, WizardState>>()
                        .ImplementedBy<WizardWorkFlow>()
                    );

                container.Register(
                    Component.For<IWizardView>()
                        .ImplementedBy<WizardView>());

                // Attached after all registrations, so it applies when any of these components is
                // later resolved.
                container.Kernel.AddHandlerSelector(new POS.Infrastructure.CastleHandlerSelectors.ComponentByBuildTypeSelector());
            }
        }
    }
}
