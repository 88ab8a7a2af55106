/*
 * Reply carrying POS close-out records over protobuf-net; an empty array sends no elements and may
 * arrive as null.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.Common.Persistence
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPosCloseOutsResponse : AbstractMessage
    {
        public PosCloseOutDTO[] PosCloseOuts { get; set; }
    }
}
