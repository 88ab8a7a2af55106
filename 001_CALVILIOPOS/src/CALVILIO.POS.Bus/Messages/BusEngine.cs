/*
 * A message pair for cancelling a sales order: the request names the order, the point of sale, the
 * user and a reason text.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;

namespace CALVILIO.POS.Bus.BusEngine
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CancelSalesOrderRequest : AbstractMessage
    {
        public int OrderId { get; set; }
        public int PosId { get; set; }
        public string Reason { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// Has no fields of its own, so a reply of this type carries only its Sender.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CancelSalesOrderResponse : AbstractMessage
    {
    }
}
