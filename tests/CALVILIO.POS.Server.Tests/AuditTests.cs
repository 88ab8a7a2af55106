/*
 * Saves an audit query through the server bus, then checks that the monitor returns exactly one
 * matching event, tied to the sender, and none when the event type or the date range rules it out.
 * Each instance prepares the server environment and schema, builds a container and resolves the
 * bus, and Dispose tears the container down.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.NHUtils;
using Castle.Windsor;
using Xunit;

namespace CALVILIO.POS.Server.Tests
{
    /// <summary>The audit monitor: events that jobs record, found again by the monitor's options.</summary>
    public class AuditTests : IDisposable
    {
        private readonly IBus bus;

        public AuditTests()
        {
            ServerEnvironment.Prepare();
            ServerEnvironment.EnsureSchema();
            IoC.InitializeFromTest(new WindsorContainer(), new HibernateSettingsStore().Load().ToNHibernateConfiguration());
            bus = IoC.Resolve<IBus>();
        }

        public void Dispose()
        {
            if (IoC.Container != null)
                IoC.Dispose();
        }

        /// <summary>
        /// A response with no Events is treated as an empty array, so the empty checks still work.
        /// </summary>
        private AuditEventDTO[] Events(AuditMonitorOptionsDTO options)
        {
            var request = ServerEnvironment.Request<GetAuditMonitorEventsRequest>();
            request.Options = options;
            return ServerEnvironment.Response<GetAuditMonitorEventsResponse>(bus.Process(request)).Events ?? new AuditEventDTO[0];
        }

        [Fact]
        public void An_audited_job_shows_in_the_monitor_filtered_by_user_type_and_date()
        {
            // A random user id keeps events that other runs left in the same database out of the
            // filter.
            var userId = new Random().Next(100000, int.MaxValue);
            var name = "Query " + userId;
            var save = ServerEnvironment.Request<SaveAuditQueryRequest>();
            save.Sender.UserId = userId;
            save.Sender.UserName = "auditor";
            save.Query = new AuditQueryDTO { Name = name, OriginalName = name, Events = new[] { AuditEventType.UserLogin } };
            ServerEnvironment.Response<SaveAuditQueryResponse>(bus.Process(save));

            // Saving the query must log one AuditQuerySaved event for the sender, dated up to
            // today, with the query's name in its action text.
            var found = Events(new AuditMonitorOptionsDTO { UserIds = new[] { userId }, Events = new[] { AuditEventType.AuditQuerySaved }, To = DateTime.Today });
            var saved = Assert.Single(found);
            Assert.Equal(AuditEventType.AuditQuerySaved, saved.Type);
            Assert.Equal("auditor", saved.UserName);
            Assert.Contains(name, saved.Action);

            // Filtering on UserLogin, the type the saved query itself lists, finds nothing for
            // this user, and neither does a range that starts tomorrow.
            Assert.Empty(Events(new AuditMonitorOptionsDTO { UserIds = new[] { userId }, Events = new[] { AuditEventType.UserLogin } }));
            Assert.Empty(Events(new AuditMonitorOptionsDTO { UserIds = new[] { userId }, From = DateTime.Today.AddDays(1) }));
        }
    }
}
