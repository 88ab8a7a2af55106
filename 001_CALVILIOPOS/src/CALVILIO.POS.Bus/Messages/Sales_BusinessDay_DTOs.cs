/*
 * Holds one protobuf-net contract whose public properties get wire tags in alphabetical name
 * order: DefaultInitialAmount 1, SystemBusinessDay 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace CALVILIO.POS.Bus.Sales.BusinessDay.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OpenDayParamsDTO
    {
        public decimal DefaultInitialAmount { get; set; }
        public DateTime? SystemBusinessDay { get; set; }
    }
}
