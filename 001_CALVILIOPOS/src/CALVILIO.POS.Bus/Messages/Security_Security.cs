/*
 * Declares one bus request whose DateTime bounds, FromCloseDate and ToCloseDate, are protobuf
 * fields 1 and 2 by alphabetical name.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;

namespace CALVILIO.POS.Bus.Security.Security
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPosCloseOutsRequest : AbstractMessage
    {
        public DateTime FromCloseDate { get; set; }
        public DateTime ToCloseDate { get; set; }
    }
}
