/*
 * License data exchanged over protobuf-net. A container groups individual licenses (module,
 * serial, expiration date) under one license type, and a granted entry pairs a module name with
 * its type. LicenseType travels as its numeric value, so both ends need the same enum definition.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace CALVILIO.POS.Bus.Licensing.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GrantedLicenseDTO
    {
        public CALVILIO.POS.Common.Licensing.LicenseType LicenseType { get; set; }
        public string ModuleName { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LicenseContainerDTO
    {
        public LicenseDTO[] Licenses { get; set; }
        public CALVILIO.POS.Common.Licensing.LicenseType Type { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class LicenseDTO
    {
        public DateTime ExpirationDate { get; set; }
        public string Module { get; set; }
        public string Serial { get; set; }
    }
}
