/*
 * Declines to handle any SocketException by always returning false from Handle, and discards
 * whatever retry count is assigned.
 */
namespace CALVILIO.POS.ServerCfgApplication.ExceptionHandling {
    using System.Net.Sockets;

    using CALVILIO.POS.ApplicationCore.ExceptionHandling;


    public class SocketExceptionPolicy : IExceptionPolicy<SocketException> {
        public bool Handle(SocketException ex) {
            return false;
        }

        public int Retries {
            set {}
        }
    }
}
