using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Configuration.Impl;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CALVILIO.POS.Server.Tests
{
    /// <summary>
    /// What the server needs on this machine, set up for the tests: its own PostgreSQL database
    /// (role agora/agora on 127.0.0.1:5432), the SQL Server login stand-in on 1433 for the start-up
    /// check (started here unless one already listens), and the settings files beside the server's
    /// assemblies in the test folder.
    /// </summary>
    public static class ServerEnvironment
    {
        public const string DATABASE = "agora_server_test";
        public const int PORT = 29820;
        private static SqlServerLogin.LoginServer loginServer;
        private static readonly object sync = new object();

        public static string Folder
        {
            get { return Path.GetDirectoryName(typeof(IoC).Assembly.Location); }
        }

        /// <summary>The server's product version, the one its bus accepts from clients.</summary>
        public static string ServerVersion
        {
            get { return typeof(IoC).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion; }
        }

        public static string ConnectionString(string database)
        {
            return string.Format("Server=127.0.0.1;Database={0};User ID=agora;Password=agora", database);
        }

        /// <summary>Database, stand-in and settings files; the database gets its schema from the server's own start-up path.</summary>
        public static void Prepare(string database = DATABASE, ServerSettings settings = null)
        {
            lock (sync)
            {
                EnsureDatabaseExists(DATABASE);
                EnsureLoginStandIn();
                new HibernateSettingsStore().Save(new HibernateSettings { ConnectionString = ConnectionString(database) });
                settings = settings ?? new ServerSettings();
                settings.ListeningPort = PORT;
                settings.AgoraCenter = "http://127.0.0.1:8089";
                new ServerSettingsStore().Save(settings);
                foreach (var licence in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "lic_*.xml"))
                    File.Delete(licence);
            }
        }

        /// <summary>The test database brought to the mappings' schema by the server's own updater.</summary>
        public static void EnsureSchema()
        {
            new CALVILIO.POS.Infrastructure.DB.Impl.StandardDBUpdater(ConnectionString(DATABASE), s => { }).Update();
        }

        /// <summary>The response as T; an error response fails the test with its message.</summary>
        public static T Response<T>(AbstractMessage response) where T : AbstractMessage
        {
            var error = response as ErrorMessage;
            Assert.True(error == null, error == null ? null : error.Message);
            return Assert.IsType<T>(response);
        }

        public static T Request<T>(string applicationName = "Agora", MachineType machineType = MachineType.Pos, string version = null) where T : AbstractMessage, new()
        {
            return new T
                {
                    Sender = new SenderDTO
                        {
                            MachineType = machineType,
                            ApplicationName = applicationName,
                            ApplicationVersion = version ?? ServerVersion
                        }
                };
        }

        private static bool databaseCreated;

        /// <summary>Each test run starts from an empty database of its own, created once.</summary>
        private static void EnsureDatabaseExists(string database)
        {
            if (databaseCreated)
                return;
            using (var connection = new NpgsqlConnection(ConnectionString("agora")))
            {
                connection.Open();
                using (var drop = new NpgsqlCommand("drop database if exists " + database + " with (force)", connection))
                    drop.ExecuteNonQuery();
                using (var create = new NpgsqlCommand("create database " + database, connection))
                    create.ExecuteNonQuery();
            }
            databaseCreated = true;
        }

        private static void EnsureLoginStandIn()
        {
            if (loginServer != null)
                return;
            try
            {
                using (var probe = new TcpClient())
                {
                    probe.Connect("127.0.0.1", 1433);
                    return;
                }
            }
            catch (SocketException)
            {
            }
            loginServer = new SqlServerLogin.LoginServer(1433, "127.0.0.1", 5432);
            loginServer.Start();
        }
    }
}
