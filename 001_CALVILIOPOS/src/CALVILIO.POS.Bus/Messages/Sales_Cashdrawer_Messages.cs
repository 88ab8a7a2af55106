/*
 * Declares the cash-drawer messages for the bus. Each is a protobuf-net contract derived from
 * AbstractMessage, and its public properties are tagged in alphabetical name order. Most requests
 * identify the point of sale by PosId, while GetCashAmountToRefundFromReopenedInvoiceRequest keys
 * on InvoiceId instead.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Cashdrawer.DTOs;

namespace CALVILIO.POS.Bus.Sales.Cashdrawer.Messages
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreatePaymentOperationRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreatePaymentOperationResponse : AbstractMessage
    {
        public PaymentOperationDTO PaymentOperation { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCashAmountToRefundFromReopenedInvoiceRequest : AbstractMessage
    {
        public int InvoiceId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCashAmountToRefundFromReopenedInvoiceResponse : AbstractMessage
    {
        public decimal Amount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCurrentAmountRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCurrentAmountResponse : AbstractMessage
    {
        public decimal Amount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OpenCashdrawerRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    /// <summary>
    /// Has no properties, so the serialized body adds nothing beyond the base message.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class OpenCashdrawerResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RegisterCashTransactionRequest : AbstractMessage
    {
        /// <summary>
        /// Tags run Amount 1, Description 2, PosId 3, PrintReceipt 4, Provider 5, UserId 6.
        /// Inserting a property named Note would take tag 3 and shift PosId through UserId up by
        /// one, which breaks peers built from the old class.
        /// </summary>
        public decimal Amount { get; set; }
        public string Description { get; set; }
        public int PosId { get; set; }
        public bool PrintReceipt { get; set; }
        public string Provider { get; set; }
        public int UserId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class RegisterCashTransactionResponse : AbstractMessage
    {
        public bool Registered { get; set; }
    }
}
