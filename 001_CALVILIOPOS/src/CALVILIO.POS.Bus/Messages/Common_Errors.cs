/*
 * A separate error message type for printing failures; it adds nothing to ErrorMessage's text.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;

namespace CALVILIO.POS.Bus.Common.Errors
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintError : ErrorMessage
    {
    }
}
