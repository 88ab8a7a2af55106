/*
 * These tests cover two Castle Windsor helpers. The first is convention registration through the
 * static IoC facade, with a LogResolver sub-resolver that gives each component its own ILog. The
 * second is InstallOptionalConfigurationFrom, which installs an XML configuration file only when
 * it exists. IGreeter, Greeter and LoudGreeter are fixtures only: Greeter is found by registration
 * and needs an ILog in its constructor, while LoudGreeter is named in a written configuration
 * file.
 */
using System;
using System.IO;
using System.Linq;
using CALVILIO.Common.Tests.Services;
using CALVILIO.Common.Tests.Services.Impl;
using CALVILIO.Stack.Castle;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using log4net;
using Xunit;

namespace CALVILIO.Common.Tests.Services
{
    public interface IGreeter
    {
        string Greet();
    }
}

namespace CALVILIO.Common.Tests.Services.Impl
{
    public class Greeter : IGreeter, IDisposable
    {
        public Greeter(ILog log)
        {
            Log = log;
        }

        public ILog Log { get; private set; }

        public string Greet()
        {
            return "hola";
        }

        public void Dispose()
        {
        }
    }
}

namespace CALVILIO.Common.Tests
{
    public class LoudGreeter : IGreeter
    {
        public string Greet()
        {
            return "HOLA";
        }
    }

    public class CastleTests
    {
        [Fact]
        public void Types_of_Impl_namespaces_are_registered_under_their_interfaces_with_a_logger_each()
        {
            var container = new WindsorContainer();
            container.Kernel.Resolver.AddSubResolver(new LogResolver());
            // The filter keeps only the type named Greeter in a namespace ending in ".Impl", so
            // LoudGreeter and every other type in the test assembly stays unregistered; the
            // service is chosen by namespace, which here gives IGreeter.
            container.Register(AllTypes.FromAssemblyContaining<CastleTests>()
                .Where(t => t.Namespace != null && t.Namespace.EndsWith(".Impl") && t.Name == "Greeter")
                .WithService.Select(Service.IsUnderNamespace("CALVILIO.Common.Tests.Services")));
            IoC.Init(container);

            var greeter = (Greeter)IoC.Resolve<IGreeter>();
            // The logger name equals the full name of Greeter, so the sub-resolver names each
            // logger after the type it is injected into.
            Assert.Equal(typeof(Greeter).FullName, greeter.Log.Logger.Name);
            // The same instance comes back through the Type overload, as expected under Windsor's
            // default singleton lifestyle.
            Assert.Same(greeter, IoC.Resolve(typeof(IGreeter)));

            IoC.DisposeContainer();
            // Disposing through the facade also clears IoC.Container, so a later IoC.Init starts
            // from nothing.
            Assert.Null(IoC.Container);
        }

        [Fact]
        public void Optional_configuration_is_installed_only_when_its_file_exists()
        {
            // A fresh GUID in the name makes sure no such file exists for the first install call.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".castle.xml");
            var container = new WindsorContainer();
            container.InstallOptionalConfigurationFrom(file);
            // With the file missing, nothing is installed, so no handler at all is registered.
            Assert.Empty(container.Kernel.GetAssignableHandlers(typeof(object)));

            File.WriteAllText(file, "<configuration><components><component id='loud' service='"
                + typeof(IGreeter).AssemblyQualifiedName + "' type='" + typeof(LoudGreeter).AssemblyQualifiedName + "'/></components></configuration>");
            try
            {
                // The same container is reused; now that the file exists, the component with id
                // 'loud' becomes the IGreeter implementation.
                container.InstallOptionalConfigurationFrom(file);
                Assert.Equal("HOLA", container.Resolve<IGreeter>().Greet());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
