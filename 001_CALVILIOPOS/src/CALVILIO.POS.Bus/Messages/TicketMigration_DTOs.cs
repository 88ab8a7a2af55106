/*
 * Data contracts for ticket migration on the bus: migration settings with gross amounts, a
 * reduction and a last day to migrate, pairs of invoice and substitute ids, and a proposal type
 * with no fields, each serialized by protobuf-net from its public properties.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace CALVILIO.POS.Bus.TicketMigration.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class MigrationOptionsDTO
    {
        public decimal DesiredGrossAmount { get; set; }
        public DateTime LastDayToMigrate { get; set; }
        public decimal OriginalGrossAmount { get; set; }
        public decimal ReducedAmount { get; set; }
        public decimal ReducedPercentage { get; set; }
        public decimal ReplaceWithAmountUpTo { get; set; }
        public string ReplaceWithAmountsFromTo { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class TicketReplacementDTO
    {
        /// <summary>
        /// ReplaceTicketsRequest sends an array of these pairs.
        /// </summary>
        public int InvoiceId { get; set; }
        public int SubstituteId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class MigrationProposalDTO
    {
    }
}
