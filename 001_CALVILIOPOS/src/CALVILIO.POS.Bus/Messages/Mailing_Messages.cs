/*
 * Protobuf-net request and reply pairs behind bulk e-mailing: list emailings and target customers,
 * load one for editing or as a copy, validate and save it, send a test to one address, start
 * sending to chosen customers, and read its statistics. Edit, duplicate, save and validate all
 * pass the same EmailingForEditionDTO, so a field added there travels in all four. Replies with no
 * fields signal only by arriving.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Mailing.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.Mailing.Messages
{
    /// <summary>
    /// Takes the id of an existing emailing. The reply's Data has the same type as the one
    /// EditEmailingResponse returns.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateEmailingRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateEmailingResponse : AbstractMessage
    {
        public EmailingForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditEmailingRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditEmailingResponse : AbstractMessage
    {
        public EmailingForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllCustomersForEmailingRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllCustomersForEmailingResponse : AbstractMessage
    {
        public CustomerForEmailingDTO[] Customers { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllEmailingsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllEmailingsResponse : AbstractMessage
    {
        public EmailingInListDTO[] All { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetEmailingStatsRequest : AbstractMessage
    {
        /// <summary>
        /// EmailingId picks the emailing whose statistics come back; zero is not written and
        /// arrives as zero.
        /// </summary>
        public int EmailingId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetEmailingStatsResponse : AbstractMessage
    {
        public EmailingStatsDTO Stats { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveEmailingRequest : AbstractMessage
    {
        public EmailingForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveEmailingResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SendEmailingTestRequest : AbstractMessage
    {
        /// <summary>
        /// Carries the full edition DTO, images included, rather than an id, plus one recipient
        /// address in To.
        /// </summary>
        public EmailingForEditionDTO Emailing { get; set; }
        public string To { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SendEmailingTestResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StartEmailingRequest : AbstractMessage
    {
        /// <summary>
        /// CustomerIds chooses the recipients. An empty array sends no elements and may arrive as
        /// null, so the receiver sees empty and null alike.
        /// </summary>
        public int[] CustomerIds { get; set; }
        public int EmailingId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StartEmailingResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateEmailingRequest : AbstractMessage
    {
        public EmailingForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateEmailingResponse : AbstractMessage
    {
        /// <summary>
        /// Validation feedback comes back as one NotificationDTO rather than the Success and
        /// ErrorMessage pair used elsewhere.
        /// </summary>
        public NotificationDTO Notification { get; set; }
    }
}
