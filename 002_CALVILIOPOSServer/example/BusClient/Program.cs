// Sends one request to the POS server through the bus's client side (BusProxy) and prints the
// response. Usage: mono BusClient.exe [--server host:port] RequestName [Property=Value ...]
// e.g. mono BusClient.exe GetServerStateRequest
//      mono BusClient.exe GrantClientLicenses PosId=1 MachineId=ABC Sender.ApplicationName=Agora
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using CALVILIO.POS.Bus;
using CALVILIO.POS.Bus.Common.Messages;
using ProtoBuf;

namespace BusClient
{
    static class Program
    {
        /// <summary>
        /// Fixed host and port from the --server option, used instead of the local configuration
        /// provider.
        /// </summary>
        class Server : IBusProxyConfigurationProvider
        {
            public string Host { get; set; }
            public int Port { get; set; }
        }

        static int Main(string[] args)
        {
            IBusProxyConfigurationProvider server = new LocalBusProxyConfigurationProvider();
            // --server must come first; an address without a colon, or with a port that is not a
            // number, throws here instead of printing the usage.
            if (args.Length > 1 && args[0] == "--server")
            {
                var parts = args[1].Split(':');
                server = new Server { Host = parts[0], Port = int.Parse(parts[1]) };
                args = args.Skip(2).ToArray();
            }
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: BusClient.exe [--server host:port] RequestName [Property=Value ...]");
                // Exit code 2 means a usage or lookup error, 1 a request the server answered with
                // an ErrorMessage, and 0 success.
                return 2;
            }

            // The Request suffix is optional: GetServerState and GetServerStateRequest both look
            // for GetServerStateRequest.
            var name = args[0].EndsWith("Request") ? args[0] : args[0] + "Request";
            // Searches the message types of the messages' assembly by short or full name; if two
            // share a short name, the first one found wins.
            var type = typeof(AbstractMessage).Assembly.GetTypes()
                .FirstOrDefault(t => typeof(AbstractMessage).IsAssignableFrom(t) && (t.Name == name || t.FullName == name));
            if (type == null)
            {
                Console.Error.WriteLine("Unknown request {0}", name);
                return 2;
            }

            // The type is known only at run time, so the factory's generic Create is closed over
            // it and invoked by reflection.
            var request = (AbstractMessage)typeof(ServerMessageFactory).GetMethod("Create").MakeGenericMethod(type).Invoke(new ServerMessageFactory(), null);
            // Splitting at the first = keeps any later = in the value; a dotted name such as
            // Sender.ApplicationName reads each property along the path and sets the last one on
            // the object it reaches.
            foreach (var assignment in args.Skip(1).Select(a => a.Split(new[] { '=' }, 2)))
            {
                object owner = request;
                var path = assignment[0].Split('.');
                foreach (var step in path.Take(path.Length - 1))
                    owner = owner.GetType().GetProperty(step).GetValue(owner);
                var property = owner.GetType().GetProperty(path.Last());
                // Nullable properties convert to their underlying type, enums are parsed by name,
                // and any other type goes through Convert.ChangeType with the current culture.
                var target = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(owner, target.IsEnum ? Enum.Parse(target, assignment[1]) : Convert.ChangeType(assignment[1], target));
            }

            // Lets protobuf-net infer tags from member names for members that have no explicit
            // tag.
            Serializer.GlobalOptions.InferTagFromName = true;
            var response = new BusProxy(server).Process(request);
            Print(response, "");
            return response is ErrorMessage ? 1 : 0;
        }

        static void Print(object value, string indent)
        {
            // Strings are tested before IEnumerable so they print whole. Scalars print on the
            // current line, collections print one indexed item per line, and other objects print
            // their type name and then each non-indexed public property, nesting deeper with each
            // level.
            if (value == null || value is string || value.GetType().IsPrimitive || value is DateTime || value is decimal || value.GetType().IsEnum)
            {
                Console.WriteLine(value ?? "(null)");
                return;
            }
            var items = value as IEnumerable;
            if (items != null)
            {
                Console.WriteLine();
                int i = 0;
                foreach (var item in items)
                {
                    Console.Write("{0}  [{1}] ", indent, i++);
                    Print(item, indent + "    ");
                }
                return;
            }
            Console.WriteLine(value.GetType().Name);
            foreach (var property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
            {
                Console.Write("{0}  {1}: ", indent, property.Name);
                Print(property.GetValue(value), indent + "  ");
            }
        }
    }
}
