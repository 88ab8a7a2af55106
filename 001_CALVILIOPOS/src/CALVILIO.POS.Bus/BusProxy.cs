using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Xml.Linq;
using CALVILIO.POS.Bus.Common.Communications.Impl;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using ProtoBuf;

namespace CALVILIO.POS.Bus
{
    public interface IBus
    {
        AbstractMessage Process(AbstractMessage request);
    }

    public interface IMessageFactory
    {
        T Create<T>() where T : AbstractMessage, new();
    }

    /// <summary>
    /// Creates the messages that a server-side program sends: the sender is the server machine,
    /// with the entry assembly's name and the product version that the server's bus checks.
    /// </summary>
    public class ServerMessageFactory : IMessageFactory
    {
        public T Create<T>() where T : AbstractMessage, new()
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            return new T
                {
                    Sender = new SenderDTO
                        {
                            MachineType = MachineType.Server,
                            MachineName = Environment.MachineName,
                            ApplicationName = entryAssembly == null ? "" : entryAssembly.GetName().Name,
                            ApplicationVersion = System.Windows.Forms.Application.ProductVersion
                        }
                };
        }
    }

    public interface IBusProxyConfigurationProvider
    {
        string Host { get; }
        int Port { get; }
    }

    /// <summary>
    /// The server on this machine, on the ListeningPort of server.settings.xml (next to this
    /// assembly, where the Infrastructure assembly keeps it); 2982 when the file or the element is missing.
    /// </summary>
    public class LocalBusProxyConfigurationProvider : IBusProxyConfigurationProvider
    {
        public const int DEFAULT_PORT = 2982;
        private readonly string settingsFile;

        public LocalBusProxyConfigurationProvider()
            : this(Path.Combine(Path.GetDirectoryName(typeof(LocalBusProxyConfigurationProvider).Assembly.Location), "server.settings.xml"))
        {
        }

        public LocalBusProxyConfigurationProvider(string settingsFile)
        {
            this.settingsFile = settingsFile;
        }

        public string Host
        {
            get { return "localhost"; }
        }

        public int Port
        {
            get
            {
                if (!File.Exists(settingsFile)) return DEFAULT_PORT;
                var element = XDocument.Load(settingsFile).Root.Element("ListeningPort");
                int port;
                return element != null && int.TryParse(element.Value.Trim(), out port) ? port : DEFAULT_PORT;
            }
        }
    }

    /// <summary>
    /// Client side of the bus: one TCP connection per request, the request and the response framed
    /// as length-prefixed (Fixed32) protobuf AbstractMessages, as the server's socket host expects.
    /// </summary>
    public class BusProxy : IBus
    {
        public static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(10);
        private readonly IBusProxyConfigurationProvider configuration;

        public BusProxy(IBusProxyConfigurationProvider configuration)
        {
            this.configuration = configuration;
        }

        public AbstractMessage Process(AbstractMessage request)
        {
            using (var client = new TcpClient())
            {
                client.Connect(configuration.Host, configuration.Port, ConnectTimeout);
                using (var stream = client.GetStream())
                {
                    Serializer.SerializeWithLengthPrefix(stream, request, PrefixStyle.Fixed32);
                    var response = Serializer.DeserializeWithLengthPrefix<AbstractMessage>(stream, PrefixStyle.Fixed32);
                    if (response == null) throw new IOException("The server closed the connection without a response");
                    return response;
                }
            }
        }
    }
}

namespace CALVILIO.POS.Bus.Common.Communications.Impl
{
    public static class TcpClientExtensions
    {
        /// <summary>
        /// Connects, or throws a TimeoutException when the connection is not made within the timeout.
        /// </summary>
        public static void Connect(this TcpClient client, string host, int port, TimeSpan timeout)
        {
            var result = client.BeginConnect(host, port, null, null);
            if (!result.AsyncWaitHandle.WaitOne(timeout))
            {
                client.Close();
                throw new TimeoutException(string.Format("No connection to {0}:{1} within {2}", host, port, timeout));
            }
            client.EndConnect(result);
        }
    }
}
