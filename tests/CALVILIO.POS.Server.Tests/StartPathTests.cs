/*
 * Runs the server's start-up path with a host that only records the stop message. It checks the
 * flag file and state file the controller leaves beside the server's assemblies. A null stop
 * message means the start-up checks passed and the host was never told to stop.
 */
using System.IO;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Server.Services.Impl;
using Xunit;

namespace CALVILIO.POS.Server.Tests
{
    public class StartPathTests
    {
        /// <summary>
        /// Starting does nothing, and stopping only records the message the controller gives.
        /// </summary>
        private class TestHost : IApplicationHost
        {
            public string StopMessage;

            public void StartApplication()
            {
            }

            public void StopApplication(string stopMessage)
            {
                StopMessage = stopMessage;
            }
        }

        private static string ServerFile(string name)
        {
            return Path.Combine(ServerEnvironment.Folder, name);
        }

        [Fact]
        public void The_server_starts_passes_its_self_test_and_stops()
        {
            ServerEnvironment.Prepare();
            var host = new TestHost();
            var controller = new ApplicationController(host, new EnvironmentChecker());

            controller.Start();

            Assert.True(host.StopMessage == null, host.StopMessage);
            Assert.True(File.Exists(ServerFile(ServerState.FLAG_FILE)));
            controller.Stop("test over");
            Assert.False(File.Exists(ServerFile(ServerState.FLAG_FILE)));
            // Stopping removes the flag file and writes the stop reason into the state file.
            Assert.Equal("test over", File.ReadAllText(ServerFile(ServerState.STATE_FILE)));
        }

        [Fact]
        public void A_server_whose_database_does_not_exist_stops_saying_why()
        {
            // Only the connection string names this database; Prepare creates the default one, so
            // this database does not exist and the start-up check must fail.
            ServerEnvironment.Prepare("agora_no_such_database");
            var host = new TestHost();

            new ApplicationController(host, new EnvironmentChecker()).Start();

            Assert.NotNull(host.StopMessage);
            Assert.Contains("agora_no_such_database", host.StopMessage);
            Assert.False(File.Exists(ServerFile(ServerState.FLAG_FILE)));
            Assert.Equal(host.StopMessage, File.ReadAllText(ServerFile(ServerState.STATE_FILE)));
        }
    }
}
