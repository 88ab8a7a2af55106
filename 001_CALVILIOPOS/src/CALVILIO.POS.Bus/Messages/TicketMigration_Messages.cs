/*
 * Request and response messages for ticket migration, each deriving from AbstractMessage and
 * carrying the migration DTOs. Options travel in three shapes: built from an empty request, sent
 * in to produce a proposal, and sent in to be updated and returned. Deleting migrated tickets
 * takes a starting business day, and replacing tickets takes an array of invoice and substitute
 * pairs; both of their responses carry no fields of their own.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.TicketMigration.DTOs;

namespace CALVILIO.POS.Bus.TicketMigration.Messages
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateMigrationOptionsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateMigrationOptionsResponse : AbstractMessage
    {
        public MigrationOptionsDTO Options { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateMigrationProposalRequest : AbstractMessage
    {
        public MigrationOptionsDTO Options { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateMigrationProposalResponse : AbstractMessage
    {
        public MigrationProposalDTO Proposal { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteMigratedTicketsRequest : AbstractMessage
    {
        public DateTime FromBusinessDay { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteMigratedTicketsResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ReplaceTicketsRequest : AbstractMessage
    {
        /// <summary>
        /// protobuf-net writes nothing for an empty array, so a receiver can see null here instead
        /// of an empty array and should handle both.
        /// </summary>
        public TicketReplacementDTO[] Replacements { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ReplaceTicketsResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UpdateMigrationOptionsRequest : AbstractMessage
    {
        public MigrationOptionsDTO Options { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UpdateMigrationOptionsResponse : AbstractMessage
    {
        public MigrationOptionsDTO Options { get; set; }
    }
}
