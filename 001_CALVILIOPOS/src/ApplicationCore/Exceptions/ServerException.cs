/*
 * Serializable exception that carries only a message, with no inner exception.
 */
using System;

namespace CALVILIO.POS.ApplicationCore.Exceptions
{
    [Serializable]
    public class ServerException : Exception
    {
        public ServerException(string message)
            : base(message)
        {
        }
    }
}
