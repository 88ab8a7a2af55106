/*
 * Protobuf-net contract for cancelling one ticket: the request names the ticket, POS and user and
 * gives a reason text. The reply has no fields, so only its arrival carries meaning.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;

namespace CALVILIO.POS.Bus.Exceptions
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CancelTicketRequest : AbstractMessage
    {
        public int PosId { get; set; }
        public string Reason { get; set; }
        public int TicketId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CancelTicketResponse : AbstractMessage
    {
    }
}
