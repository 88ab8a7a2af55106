/*
 * Sends requests through the bus that the server's container wires and checks the answers for
 * server state, device settings and licensing. Every test must call StartContainer before it uses
 * the bus. StartContainer prepares the environment with optional server settings, can drop a demo
 * licence file into the base directory, then sets up the schema and container and resolves the
 * bus. Dispose removes the container and every licence file, so a later test does not inherit the
 * demo licence.
 */
using System;
using System.IO;
using System.Linq;
using CALVILIO.POS.Bus;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Licensing.Messages;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Licensing;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.Stack.Persistence;
using Castle.Windsor;
using Xunit;

namespace CALVILIO.POS.Server.Tests
{
    /// <summary>Each request goes through the server's Bus as the server's container wires it, over the test database.</summary>
    public class BusTests : IDisposable
    {
        private IBus bus;

        private void StartContainer(ServerSettings settings = null, bool demoLicence = false)
        {
            ServerEnvironment.Prepare(settings: settings);
            // The demo file is written before the schema and container are set up, so it is
            // already in place when the demo test sends its requests.
            if (demoLicence)
                File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lic_00000-00000-00000-00000-00000.xml"), "<License />");
            ServerEnvironment.EnsureSchema();
            IoC.InitializeFromTest(new WindsorContainer(), new HibernateSettingsStore().Load().ToNHibernateConfiguration());
            bus = IoC.Resolve<IBus>();
        }

        public void Dispose()
        {
            if (IoC.Container != null)
                IoC.Dispose();
            foreach (var licence in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "lic_*.xml"))
                File.Delete(licence);
        }

        /// <summary>
        /// Saves a new point of sale in its own committed transaction, named with a random
        /// eight-character suffix so names do not repeat across runs. The group is saved first
        /// because the point of sale refers to it, and configure runs before the save so its
        /// settings are stored.
        /// </summary>
        private static Pos SavePos(Action<Pos> configure)
        {
            using (UnitOfWork.Start())
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var pos = new Pos("TPV " + Guid.NewGuid().ToString("N").Substring(0, 8)) { Group = new PosGroup("Grupo") };
                UnitOfWork.CurrentSession.Save(pos.Group);
                configure(pos);
                IoC.Resolve<IPosRepository>().Save(pos);
                tx.Commit();
                return pos;
            }
        }

        [Fact]
        public void GetServerState_reports_the_server_alive_with_its_users_companies_and_points_of_sale()
        {
            StartContainer();
            var pos = SavePos(p => { });
            int users;
            using (UnitOfWork.Start())
                users = IoC.Resolve<IUserRepository>().FindAll().Count;

            var state = ServerEnvironment.Response<GetServerStateResponse>(bus.Process(ServerEnvironment.Request<GetServerStateRequest>())).State;

            // If the server reports itself not alive, its error message becomes the assertion
            // message.
            Assert.True(state.IsAlive, state.ErrorMessage);
            // The user count is read from the repository just before, so it matches whatever users
            // earlier tests left behind.
            Assert.Equal(users, state.UserCount);
            Assert.Contains(pos.Id, state.PosIds);
            // The server's UTC clock must be within one minute of the test's clock, in either
            // direction.
            Assert.True((DateTime.UtcNow - state.UTCTime).Duration() < TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void GetDeviceConfiguration_gives_the_devices_of_the_point_of_sale()
        {
            StartContainer();
            var pos = SavePos(p =>
                {
                    p.UseCashControl = true;
                    p.ScaleConfiguration.ScaleEnabled = true;
                    p.CustomerDisplayConfiguration.DisplayEnabled = true;
                    p.CustomerDisplayConfiguration.PortConfig.PortName = "COM7";
                });
            var request = ServerEnvironment.Request<GetDeviceConfigurationRequest>();
            request.PosId = pos.Id;

            var response = ServerEnvironment.Response<GetDeviceConfigurationResponse>(bus.Process(request));

            Assert.True(response.UseCashControl);
            Assert.True(response.UseScale);
            Assert.True(response.CustomerDisplayConfiguration.DisplayEnabled);
            Assert.Equal("COM7", response.CustomerDisplayConfiguration.PortConfig.PortName);
        }

        [Fact]
        public void Without_licence_files_the_licence_container_is_empty_and_only_the_stock_module_is_registered()
        {
            // The stock module is switched on in the settings, and no licence files are present.
            StartContainer(new ServerSettings { EnableStockModule = true });

            var container = ServerEnvironment.Response<GetLicenseContainerResponse>(bus.Process(ServerEnvironment.Request<GetLicenseContainerRequest>())).LicenseContainer;
            var modules = ServerEnvironment.Response<GetRegisteredModulesResponse>(bus.Process(ServerEnvironment.Request<GetRegisteredModulesRequest>())).Modules;

            Assert.Equal(LicenseType.None, container.Type);
            Assert.Empty(container.Licenses ?? new CALVILIO.POS.Bus.Licensing.DTOs.LicenseDTO[0]);
            // With no licence, only the module switched on in the settings is registered.
            Assert.Equal(new[] { ModuleNames.PURCHASES_AND_STOCK }, modules);
        }

        [Fact]
        public void Under_the_demo_licence_every_module_is_registered_and_demo_handlers_serve()
        {
            StartContainer(demoLicence: true);

            var container = ServerEnvironment.Response<GetLicenseContainerResponse>(bus.Process(ServerEnvironment.Request<GetLicenseContainerRequest>())).LicenseContainer;
            var modules = ServerEnvironment.Response<GetRegisteredModulesResponse>(bus.Process(ServerEnvironment.Request<GetRegisteredModulesRequest>())).Modules;

            // The demo file gives a Universal container that holds a POS licence under the demo
            // serial, and every module is registered.
            Assert.Equal(LicenseType.Universal, container.Type);
            Assert.Contains(container.Licenses, x => x.Module == ModuleNames.POS && x.Serial == "00000-00000-00000-00000-00000");
            Assert.Equal(ModuleNames.ALL, modules);

            // Deleting cash activity is refused under the demo licence: the bus returns an
            // ErrorMessage carrying the localized demo text instead of throwing.
            var refused = bus.Process(ServerEnvironment.Request<CALVILIO.POS.Bus.Sales.Tickets.Messages.DeleteCashActivityRequest>());
            Assert.Equal(Localize.Text(Res.Msg.MSG_OPERATION_CANNOT_BE_EXECUTED_FOR_DEMO_LICENSE), Assert.IsType<ErrorMessage>(refused).Message);
        }

        [Fact]
        public void GrantClientLicenses_asks_for_the_modules_the_settings_and_the_point_of_sale_switch_on()
        {
            StartContainer(new ServerSettings { EnableSizingAndColorsModule = true, EnableAppointmentsModule = true, EnableTraceabilityModule = false });
            var pos = SavePos(p => p.UseCashControl = true);

            var request = ServerEnvironment.Request<GrantClientLicensesRequest>(machineType: MachineType.Server);
            request.PosId = pos.Id;
            request.MachineId = "MACHINE-1";
            var granted = ServerEnvironment.Response<GrantClientLicensesResponse>(bus.Process(request)).Licenses;

            // Expected order: POS, then CashControl because the point of sale uses cash control,
            // then SizingAndColors and Schedule from the settings; traceability is off, so it is
            // left out. With no licence files, each module comes back as None.
            Assert.Equal(new[] { "POS", "CashControl", "SizingAndColors", "Schedule" }, granted.Select(x => x.ModuleName));
            Assert.All(granted, x => Assert.Equal(LicenseType.None, x.LicenseType));

            // The same request, built with "Other" in place of the default first argument, gets no
            // licences for the same point of sale.
            var fromOtherApplication = ServerEnvironment.Request<GrantClientLicensesRequest>("Other", MachineType.Server);
            fromOtherApplication.PosId = pos.Id;
            Assert.Empty(ServerEnvironment.Response<GrantClientLicensesResponse>(bus.Process(fromOtherApplication)).Licenses ?? new CALVILIO.POS.Bus.Licensing.DTOs.GrantedLicenseDTO[0]);
        }
    }
}
