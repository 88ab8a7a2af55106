/*
 * Request and reply contracts for common POS operations, serialized with protobuf-net: cancelling
 * delivery notes, reading a POS's device configuration, asking for registered modules and reading
 * server state. Under ImplicitFields.AllPublic, protobuf-net numbers public properties by sorting
 * their names, so adding or renaming a property can shift the tags of the others, and both ends
 * must agree on the same property set.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;

namespace CALVILIO.POS.Bus.Common.Messages
{
    /// <summary>
    /// Tags follow name order: DeliveryNoteIds 1, IsTrainingMode 2, PosId 3, UserId 4. False and
    /// zero are not written and arrive as defaults.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CancelDeliveryNotesRequest : AbstractMessage
    {
        public int[] DeliveryNoteIds { get; set; }
        public bool IsTrainingMode { get; set; }
        public int PosId { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CancelDeliveryNotesResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDeviceConfigurationRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDeviceConfigurationResponse : AbstractMessage
    {
        public CustomerDisplayConfigurationDTO CustomerDisplayConfiguration { get; set; }
        public CALVILIO.POS.Common.Restaurant.ScaleType ScaleType { get; set; }
        public bool UseCashControl { get; set; }
        public bool UseScale { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRegisteredModulesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetServerStateRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetServerStateResponse : AbstractMessage
    {
        public ServerStateDTO State { get; set; }
    }
}
