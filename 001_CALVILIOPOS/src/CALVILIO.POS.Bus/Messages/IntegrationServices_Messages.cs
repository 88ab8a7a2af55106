/*
 * Protobuf-net contracts that move data in and out as strings: export for one business day, export
 * of master data by type names, import, and validation. Import and validation replies pair a
 * Success flag with an ErrorMessage. The string payloads are opaque here; their format is fixed by
 * whoever produces and parses them.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;

namespace CALVILIO.POS.Bus.IntegrationServices.Messages
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ExportDataRequest : AbstractMessage
    {
        public DateTime BusinessDay { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ExportDataResponse : AbstractMessage
    {
        public string Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ExportMasterDataRequest : AbstractMessage
    {
        public string[] Types { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ExportMasterDataResponse : AbstractMessage
    {
        public string Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImportDataRequest : AbstractMessage
    {
        public string Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImportDataResponse : AbstractMessage
    {
        public string ErrorMessage { get; set; }
        /// <summary>
        /// False is not written on the wire, so a reply that arrives with no fields reads as
        /// Success false with a null ErrorMessage.
        /// </summary>
        public bool Success { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateDataRequest : AbstractMessage
    {
        public string Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateDataResponse : AbstractMessage
    {
        public string ErrorMessage { get; set; }
        public bool Success { get; set; }
    }
}
