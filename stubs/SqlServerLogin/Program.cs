// Stand-in for SQL Server's login, for the suite's direct SqlConnection checks.
// Usage: mono SqlServerLogin.exe [port] [postgresHost[:port]]   (defaults: 1433, 127.0.0.1:5432)
using System;
using System.Threading;

namespace SqlServerLogin
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 1433;
            var pg = args.Length > 1 ? args[1].Split(':') : new[] { "127.0.0.1" };
            var server = new LoginServer(port, pg[0], pg.Length > 1 ? int.Parse(pg[1]) : 5432);
            server.Start();
            Console.WriteLine("SQL Server login stand-in listening on 127.0.0.1:{0}, checking logins against PostgreSQL {1}:{2}",
                server.Port, server.PostgresHost, server.PostgresPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
