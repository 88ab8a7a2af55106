/*
 * Builds the server's container as the tests wire it, then resolves every registered message
 * handler outside the ticket migration namespace, collecting the failures instead of stopping at
 * the first one.
 */
using System;
using System.Linq;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.POS.Server.Handlers;
using Castle.Windsor;
using Xunit;

namespace CALVILIO.POS.Server.Tests
{
    /// <summary>The server's container as the tests wire it, over the test database.</summary>
    public class ContainerTests : IDisposable
    {
        public ContainerTests()
        {
            ServerEnvironment.Prepare();
            ServerEnvironment.EnsureSchema();
            IoC.InitializeFromTest(new WindsorContainer(), new HibernateSettingsStore().Load().ToNHibernateConfiguration());
        }

        public void Dispose()
        {
            if (IoC.Container != null)
                IoC.Dispose();
        }

        /// <summary>Every registered handler gets built, except the ticket migration ones, whose services are deliberately absent.</summary>
        [Fact]
        public void Every_registered_handler_resolves()
        {
            // Handlers are picked by their implementation type, so every component whose class
            // implements IMessageHandler counts, whatever service it is registered under.
            var handlers = IoC.Container.Kernel.GetAssignableHandlers(typeof(object))
                .Where(h => typeof(IMessageHandler).IsAssignableFrom(h.ComponentModel.Implementation)
                            && !h.ComponentModel.Implementation.Namespace.EndsWith(".TicketMigration", StringComparison.Ordinal))
                .ToArray();
            // Guards against the filter matching almost nothing and the test passing with an empty
            // list.
            Assert.True(handlers.Length > 400);

            var failures = handlers.Select(h =>
                    {
                        try
                        {
                            // Each handler is resolved by its name and first service, then
                            // released so the container does not keep the instance.
                            IoC.Container.Release(IoC.Container.Resolve(h.ComponentModel.Name, h.ComponentModel.Services.First()));
                            return null;
                        }
                        catch (Exception e)
                        {
                            // Keeps only the first trimmed line of the message that starts with "-
                            // Service"; if there is none, only the class name and a colon appear.
                            return h.ComponentModel.Implementation.Name + ": " + e.Message.Split('\n').Select(x => x.Trim()).FirstOrDefault(x => x.StartsWith("- Service")) ;
                        }
                    })
                .Where(x => x != null).OrderBy(x => x);
            // Comparing the sorted, joined list with an empty string makes the assertion show
            // every failing handler at once.
            Assert.Equal(string.Empty, string.Join("\n", failures));
        }
    }
}
