/*
 * Pairs a decimal MaxAvailableChange with a PaymentDTO array in one protobuf-net contract, tagged
 * alphabetically: MaxAvailableChange 1, Payments 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;

namespace CALVILIO.POS.Bus.Sales.Cashdrawer.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PaymentOperationDTO
    {
        public decimal MaxAvailableChange { get; set; }
        public PaymentDTO[] Payments { get; set; }
    }
}
