/*
 * These tests check two things. The first is that every concrete AbstractMessage subclass survives
 * a protobuf-net round trip through the base type, keeping its concrete type and members. The
 * second is that LocalBusProxyConfigurationProvider takes its port from the ListeningPort element
 * of a ServerSettings file.
 */
using System;
using System.IO;
using System.Linq;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using ProtoBuf;
using Xunit;

namespace CALVILIO.POS.Bus.Tests
{
    public class BusMessagesTests
    {
        [Fact]
        public void EveryMessageRoundTripsAsAnAbstractMessageKeepingItsTypeAndMembers()
        {
            // This is a process-wide protobuf-net option: members without explicit tags get tags
            // inferred from their names, and it applies to every serialization that follows.
            Serializer.GlobalOptions.InferTagFromName = true;
            Serializer.PrepareSerializer<AbstractMessage>();
            var types = typeof(AbstractMessage).Assembly.GetTypes()
                .Where(t => typeof(AbstractMessage).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            // More than 800 types guards against the scan quietly finding too few, which would
            // make the loop prove little.
            Assert.True(types.Count > 800);

            foreach (var type in types)
            {
                var message = (AbstractMessage)Activator.CreateInstance(type);
                message.Sender = new SenderDTO { UserId = 7, ApplicationVersion = "1.2", MachineType = MachineType.Server };
                // Only string properties declared on the type itself are picked, not inherited
                // ones. Messages without one are checked only for their type and Sender.
                var stringProperty = type.GetProperties().FirstOrDefault(p => p.DeclaringType == type && p.PropertyType == typeof(string));
                if (stringProperty != null) stringProperty.SetValue(message, "filled");

                AbstractMessage copy;
                using (var stream = new MemoryStream())
                {
                    // Fixed32 writes a 4-byte length before the payload. Reading it back as
                    // AbstractMessage has to restore the concrete subtype, which the next
                    // assertion checks.
                    Serializer.SerializeWithLengthPrefix(stream, message, PrefixStyle.Fixed32);
                    stream.Position = 0;
                    copy = Serializer.DeserializeWithLengthPrefix<AbstractMessage>(stream, PrefixStyle.Fixed32);
                }

                Assert.Equal(type, copy.GetType());
                Assert.Equal(7, copy.Sender.UserId);
                Assert.Equal(MachineType.Server, copy.Sender.MachineType);
                if (stringProperty != null) Assert.Equal("filled", stringProperty.GetValue(copy));
            }
        }

        [Fact]
        public void LocalConfigurationReadsTheListeningPortOfTheServerSettingsAndDefaultsTo2982()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<?xml version=\"1.0\"?><ServerSettings><BackupFolder>x</BackupFolder><ListeningPort>3100</ListeningPort></ServerSettings>");
                Assert.Equal(3100, new LocalBusProxyConfigurationProvider(file).Port);
                File.WriteAllText(file, "<?xml version=\"1.0\"?><ServerSettings><BackupFolder>x</BackupFolder></ServerSettings>");
                // With no ListeningPort element, the port defaults to 2982.
                Assert.Equal(2982, new LocalBusProxyConfigurationProvider(file).Port);
            }
            finally
            {
                File.Delete(file);
            }
            // Once the file is deleted, a missing file also gives 2982.
            Assert.Equal(2982, new LocalBusProxyConfigurationProvider(file).Port);
        }
    }
}
