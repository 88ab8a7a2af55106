/*
 * Holds the four NHibernate setting strings that get persisted, and exposes parts of the
 * connection string as editable properties. Each of those properties parses ConnectionString into
 * a fresh DbConnectionStringBuilder and reads or changes one key; a setter then writes the rebuilt
 * string back. ConnectionString therefore stays the only stored state, and the properties never
 * disagree with it.
 */
using System;
using System.Data.Common;
using System.Xml.Serialization;

namespace CALVILIO.POS.Infrastructure.Configuration
{
    /// <summary>
    /// How NHibernate reaches the database: driver, dialect, connection string and provider. The
    /// configuration screen edits the connection string through Server, DBName, User, Password and
    /// IntegratedSecurity, which read and write its keys.
    /// </summary>
    public class HibernateSettings
    {
        /// <summary>
        /// These are the key names as they appear in the connection string. The builder matches
        /// keys without regard to case, so a lowercase "server=" is found too.
        /// </summary>
        private const string SERVER = "Server";
        private const string DATABASE = "Database";
        private const string USER = "User ID";
        private const string PASSWORD = "Password";
        private const string INTEGRATED_SECURITY = "Integrated Security";

        public HibernateSettings()
        {
            // A new instance defaults to the PostgreSQL driver and dialect and a local server.
            DriverClass = "NHibernate.Driver.NpgsqlDriver";
            Dialect = "NHibernate.Dialect.PostgreSQL83Dialect";
            ConnectionString = "Server=127.0.0.1;Database=agora;User ID=agora;Password=agora";
            ConnectionProvider = "NHibernate.Connection.DriverConnectionProvider";
        }

        public string DriverClass { get; set; }
        public string Dialect { get; set; }
        public string ConnectionString { get; set; }
        public string ConnectionProvider { get; set; }

        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing these properties, which would only repeat
        /// what ConnectionString holds.
        /// </summary>
        [XmlIgnore]
        public string Server
        {
            get { return Get(SERVER); }
            set { Set(SERVER, value); }
        }

        [XmlIgnore]
        public string DBName
        {
            get { return Get(DATABASE); }
            set { Set(DATABASE, value); }
        }

        [XmlIgnore]
        public string User
        {
            get { return Get(USER); }
            set { Set(USER, value); }
        }

        [XmlIgnore]
        public string Password
        {
            get { return Get(PASSWORD); }
            set { Set(PASSWORD, value); }
        }

        /// <summary>Windows authentication: the connection string then carries no user nor password.</summary>
        [XmlIgnore]
        public bool IntegratedSecurity
        {
            // Only the value true, in any letter case, reads as true. A missing key yields the
            // empty string and so false.
            get { return string.Equals(Get(INTEGRATED_SECURITY), "true", StringComparison.OrdinalIgnoreCase); }
            set
            {
                var builder = Builder();
                // Removing the key first means that false just drops it. A User ID and Password
                // removed earlier by true are not restored.
                builder.Remove(INTEGRATED_SECURITY);
                if (value)
                {
                    builder.Remove(USER);
                    builder.Remove(PASSWORD);
                    builder[INTEGRATED_SECURITY] = "true";
                }
                ConnectionString = builder.ConnectionString;
            }
        }

        private DbConnectionStringBuilder Builder()
        {
            // A null ConnectionString is parsed as empty, so Get returns empty strings instead of
            // failing.
            return new DbConnectionStringBuilder { ConnectionString = ConnectionString ?? "" };
        }

        private string Get(string key)
        {
            object value;
            // A missing key gives the empty string, never null.
            return Builder().TryGetValue(key, out value) ? Convert.ToString(value) : "";
        }

        private void Set(string key, string value)
        {
            var builder = Builder();
            // Null or empty removes the key, so a cleared field leaves no bare "Password=" in the
            // string.
            if (string.IsNullOrEmpty(value))
                builder.Remove(key);
            else
                builder[key] = value;
            // The builder writes the whole string anew, so its format may change. For example,
            // setting Server to h on "Server=a;Database=b" gives "Server=h;Database=b".
            ConnectionString = builder.ConnectionString;
        }

        public override bool Equals(object obj)
        {
            var other = obj as HibernateSettings;
            return other != null
                   && DriverClass == other.DriverClass
                   && Dialect == other.Dialect
                   && ConnectionString == other.ConnectionString
                   && ConnectionProvider == other.ConnectionProvider;
        }

        /// <summary>
        /// Hashes only ConnectionString, which Equals also compares, so equal instances share a
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (ConnectionString ?? "").GetHashCode();
        }
    }
}
