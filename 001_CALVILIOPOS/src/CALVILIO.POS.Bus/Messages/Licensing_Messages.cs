/*
 * Protobuf-net request and reply pairs for licensing: reading the license container, listing
 * registered module names, and granting client licenses for one machine and POS. The empty request
 * carries meaning through its type alone.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Licensing.DTOs;

namespace CALVILIO.POS.Bus.Licensing.Messages
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetLicenseContainerRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetLicenseContainerResponse : AbstractMessage
    {
        public LicenseContainerDTO LicenseContainer { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRegisteredModulesResponse : AbstractMessage
    {
        public string[] Modules { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GrantClientLicensesRequest : AbstractMessage
    {
        /// <summary>
        /// A null MachineId is not written and arrives as null, while an empty string arrives as
        /// empty.
        /// </summary>
        public string MachineId { get; set; }
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GrantClientLicensesResponse : AbstractMessage
    {
        public GrantedLicenseDTO[] Licenses { get; set; }
    }
}
