using System;
using System.Data;
using System.Data.SqlClient;
using Xunit;

namespace SqlServerLogin.Tests
{
    // Needs the PostgreSQL replacement on 127.0.0.1:5432 with role agora/agora and database agora.
    public class LoginServerTests : IDisposable
    {
        readonly LoginServer server = new LoginServer(0, "127.0.0.1", 5432);

        public LoginServerTests()
        {
            server.Start();
        }

        public void Dispose()
        {
            server.Stop();
        }

        string ConnectionString(string database, string password)
        {
            // With pooling off and no connect retries, each Open is a fresh login, and a failure
            // surfaces at once as the error the server sent.
            return string.Format("Server=127.0.0.1,{0};Database={1};User ID=agora;Password={2};Pooling=false;ConnectRetryCount=0", server.Port, database, password);
        }

        [Fact]
        public void Open_succeeds_with_the_credentials_of_the_database()
        {
            using (var cnn = new SqlConnection(ConnectionString("agora", "agora")))
            {
                cnn.Open();
                Assert.Equal(ConnectionState.Open, cnn.State);
                Assert.Equal("agora", cnn.Database);
            }
        }

        [Fact]
        public void A_wrong_password_fails_as_login_failed()
        {
            var e = Assert.Throws<SqlException>(() => new SqlConnection(ConnectionString("agora", "wrong")).Open());
            // 18456 at severity 14 is SQL Server's login-failed error, and 4060 at severity 11
            // below is cannot-open-database.
            Assert.Equal(18456, e.Errors[0].Number);
            Assert.Equal(14, e.Errors[0].Class);
            Assert.Equal("Login failed for user 'agora'.", e.Errors[0].Message);
        }

        [Fact]
        public void A_missing_database_fails_as_cannot_open_database()
        {
            var e = Assert.Throws<SqlException>(() => new SqlConnection(ConnectionString("no_such_database", "agora")).Open());
            Assert.Equal(4060, e.Errors[0].Number);
            Assert.Equal(11, e.Errors[0].Class);
        }
    }
}
