/*
 * Serves bus requests over TCP. Start loads the listening port from settings; then a thread-pool
 * thread repeatedly begins an asynchronous accept and waits until either a client arrives or Stop
 * signals the exit event. AcceptClient handles each accepted connection: it reads one
 * length-prefixed protobuf message, passes it to the bus and writes the bus's reply back before
 * closing. The listener field is shared by the loop and the callbacks and is set to null once
 * listening ends.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CALVILIO.POS.Bus;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;
using ProtoBuf;
using ProtoBuf.Meta;
using log4net;

namespace CALVILIO.POS.Server.Services.Impl {
    public class SocketServerHost : IServerHost {
        private readonly ILog logger;
        private readonly IBus bus;
        private readonly IObjectPersister<ServerSettings> settingsStore;
        
        private readonly AutoResetEvent exitEvent;
        private TcpListener listener;

        public SocketServerHost(IObjectPersister<ServerSettings> settingsStore, IBus bus, ILog logger) {
            this.settingsStore = settingsStore;
            this.logger = logger;
            // This protobuf-net option is static, so it affects every serialization made through
            // Serializer in the process, not only this host's messages.
            Serializer.GlobalOptions.InferTagFromName = true;
            
            this.bus = bus;
            this.exitEvent = new AutoResetEvent(false);
        }

        public void Start() {
            if (listener != null) throw new InvalidOperationException("No se puede iniciar dos veces el SocketServerHost");
            
            ThreadPool.QueueUserWorkItem(x => {
                logger.Info("Cargando configuración de servidor");
                ServerSettings settings = settingsStore.Load();
                listener = new TcpListener(IPAddress.Any, settings.ListeningPort);
                listener.Start();
                logger.InfoFormat("Iniciada escucha en puerto {0}", settings.ListeningPort);

                IAsyncResult beginAcceptResult;
                WaitHandle[] waitHandle;
                int index;
                
                do {
                    beginAcceptResult = listener.BeginAcceptTcpClient(AcceptClient, null);
                    waitHandle = new WaitHandle[] { beginAcceptResult.AsyncWaitHandle, exitEvent };
                    // If both handles are signalled, WaitAny reports the lower index, the accept,
                    // and the loop runs once more. The AutoResetEvent stays set until a wait
                    // consumes it, so a later wait returns it and ends the loop.
                    index = WaitHandle.WaitAny(waitHandle);
                } while(waitHandle[index] != exitEvent);

                listener.Stop();
                listener = null;
            });
        }

        public void Stop() {
            // Stop only signals the loop; the accept thread then stops the listener and clears it.
            exitEvent.Set();
        }

        private void AcceptClient(IAsyncResult beginAcceptResult) {
            if (listener == null) return; // Esto se puede producir bien por un "Stop" o bien cuando en el constructor de SocketServer se aborte por error (p.e puerto en uso)
            if (!beginAcceptResult.IsCompleted) {
                logger.Info("No se ha posido completar la aceptación de cliente. Probablemente se deba a que el servidor está siendo detenido.");
                return;
            }

            try {
                using (TcpClient client = listener.EndAcceptTcpClient(beginAcceptResult))
                using (NetworkStream networkStream = client.GetStream())
                using (var stream = new BufferedStream(networkStream)) {
                    var message = Serializer.DeserializeWithLengthPrefix<AbstractMessage>(stream, PrefixStyle.Fixed32);
                    AbstractMessage response = bus.Process(message);
                    Serializer.SerializeWithLengthPrefix(stream, response, PrefixStyle.Fixed32);
                }
            }
            catch (Exception ex) {
                logger.Warn("Error al procesar petición", ex);
            }
        }
    }
}
