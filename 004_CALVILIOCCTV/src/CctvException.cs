/*
 * Defines an exception type whose four constructors each pass their arguments unchanged to the
 * matching System.Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace CALVILIO.CCTV
{
  public class CctvException : Exception
  {
    public CctvException()
      :base()
    { }

    public CctvException(String message)
      :base(message)
    {
    }

    public CctvException(String message, Exception innerException)
      :base(message,innerException)
    {
    }

    /// <summary>
    /// Rebuilds an instance from serialized data, letting the base class restore the message and
    /// inner exception.
    /// </summary>
    protected CctvException(SerializationInfo info, StreamingContext context)
      :base(info,context)
    { }
  }
}
