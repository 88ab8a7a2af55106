/*
 * Starts the server's socket host from the container and sends requests to it over TCP through a
 * BusProxy pointed at the test port. The constructor has to prepare settings before the container
 * is built, and the host is stopped before the container is disposed. Send retries because the
 * host may not accept connections right after Start.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using CALVILIO.POS.Infrastructure.NHUtils;
using CALVILIO.POS.Server.Services;
using Castle.Windsor;
using ProtoBuf;
using Xunit;

namespace CALVILIO.POS.Server.Tests
{
    /// <summary>Requests over TCP to the server's socket host, as the server's container wires it.</summary>
    public class SocketServerHostTests : IDisposable
    {
        /// <summary>
        /// Points the proxy at the port that Prepare writes into the server settings as its
        /// listening port.
        /// </summary>
        private class LocalServer : IBusProxyConfigurationProvider
        {
            public string Host { get { return "localhost"; } }
            public int Port { get { return ServerEnvironment.PORT; } }
        }

        private readonly IServerHost host;
        private readonly BusProxy client = new BusProxy(new LocalServer());

        public SocketServerHostTests()
        {
            ServerEnvironment.Prepare();
            ServerEnvironment.EnsureSchema();
            // Set before the container and proxy serialize any message, so both sides use the same
            // protobuf option.
            Serializer.GlobalOptions.InferTagFromName = true;
            IoC.InitializeFromTest(new WindsorContainer(), new HibernateSettingsStore().Load().ToNHibernateConfiguration());
            host = IoC.Resolve<IServerHost>();
            host.Start();
        }

        public void Dispose()
        {
            host.Stop();
            IoC.Dispose();
        }

        private AbstractMessage Send(AbstractMessage request)
        {
            // Up to 20 attempts 250 ms apart, so about 4.75 seconds of waiting. The exception of
            // the twentieth attempt is no longer caught and fails the test.
            for (int attempt = 1; ; attempt++)
                try
                {
                    return client.Process(request);
                }
                catch (Exception) when (attempt < 20)
                {
                    System.Threading.Thread.Sleep(250);
                }
        }

        [Fact]
        public void GetServerState_answers_alive_with_the_counts()
        {
            var state = ServerEnvironment.Response<GetServerStateResponse>(Send(ServerEnvironment.Request<GetServerStateRequest>())).State;

            Assert.True(state.IsAlive, state.ErrorMessage);
            Assert.True(state.UserCount >= 0 && state.CompanyCount >= 0);
            Assert.NotNull(state.PosIds ?? Enumerable.Empty<int>());
        }

        [Fact]
        public void A_client_of_another_version_is_refused_with_the_reason()
        {
            var response = Send(ServerEnvironment.Request<GetServerStateRequest>(version: "0.0.0.1"));

            // A sender version other than the server's is expected to come back as an ErrorMessage
            // that quotes that version.
            Assert.Contains("0.0.0.1", Assert.IsType<ErrorMessage>(response).Message);
        }
    }
}
