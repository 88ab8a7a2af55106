/*
 * Data shapes for bulk e-mailing over protobuf-net: the customers that can be targeted; an
 * emailing as edited (subject, content, header and footer images); an emailing as listed (state
 * plus optional start and end); and its statistics with delivery records. Nullable dates stay null
 * until the sender sets them, and the State and Result enums travel as their numbers.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;

namespace CALVILIO.POS.Bus.Mailing.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CustomerForEmailingDTO
    {
        public string CustomerEmail { get; set; }
        public string CustomerFiscalName { get; set; }
        public int CustomerId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EmailDeliveryDTO
    {
        public string CustomerEmail { get; set; }
        public string CustomerFiscalName { get; set; }
        public string ErrorMessage { get; set; }
        public CALVILIO.POS.Common.Mailing.EmailDeliveryResult Result { get; set; }
        /// <summary>
        /// A null SendDate is not written and arrives as null, so it stays distinct from any real
        /// date.
        /// </summary>
        public DateTime? SendDate { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EmailingForEditionDTO
    {
        public string Content { get; set; }
        public byte[] FooterImage { get; set; }
        public byte[] HeaderImage { get; set; }
        public int Id { get; set; }
        public string Subject { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EmailingInListDTO
    {
        public DateTime? EndDate { get; set; }
        public int Id { get; set; }
        public DateTime? StartDate { get; set; }
        public CALVILIO.POS.Common.Mailing.EmailingState State { get; set; }
        public string Subject { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EmailingStatsDTO
    {
        public EmailDeliveryDTO[] Deliveries { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// The three counts are sent as given; nothing here ties them to the length of Deliveries.
        /// </summary>
        public int ErrorCount { get; set; }
        public int PendingCount { get; set; }
        public int SentCount { get; set; }
        public DateTime? StartDate { get; set; }
        public CALVILIO.POS.Common.Mailing.EmailingState State { get; set; }
        public string Subject { get; set; }
    }
}
