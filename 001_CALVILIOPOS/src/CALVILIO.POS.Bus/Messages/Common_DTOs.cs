/*
 * Data objects sent on the bus and serialized by protobuf-net. System.Drawing.Color is not a
 * protobuf type, so each colour is hidden with ProtoIgnore and sent through a private int property
 * that holds its ARGB value.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.Common.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class BackupStateDTO
    {
        public DateTime? LastDate { get; set; }
        public string LastResult { get; set; }
        public bool WarnUser { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ColorDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        [ProtoIgnore] public System.Drawing.Color Value { get; set; }
        /// <summary>
        /// The explicit tag 501 is needed because AllPublic numbering skips private members, and it
        /// stays clear of the low implicit tags. Example: Color.Red gives ToArgb 0xFFFF0000, sent
        /// as -65536. FromArgb rebuilds the same ARGB value, but as an unnamed colour, so the
        /// result no longer equals Color.Red.
        /// </summary>
        [ProtoMember(501)] private int ValueArgb { get { return Value.ToArgb(); } set { Value = System.Drawing.Color.FromArgb(value); } }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ImageDTO
    {
        public byte[] Content { get; set; }
        public Guid Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveCategoryRequest : AbstractMessage
    {
        public CategoryForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ServerStateDTO
    {
        public int CompanyCount { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsAlive { get; set; }
        /// <summary>
        /// protobuf-net writes nothing for an empty array, so an empty PosIds arrives as null
        /// rather than as an empty array.
        /// </summary>
        public int[] PosIds { get; set; }
        public DateTime UTCTime { get; set; }
        public int UserCount { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SizeDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StyleDTO
    {
        [ProtoIgnore] public System.Drawing.Color BackColor { get; set; }
        /// <summary>
        /// The same ARGB round trip as ColorDTO.ValueArgb, under its own tag 501 in this type.
        /// </summary>
        [ProtoMember(501)] private int BackColorArgb { get { return BackColor.ToArgb(); } set { BackColor = System.Drawing.Color.FromArgb(value); } }
        public Guid ImageId { get; set; }
        public string Text { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class StyleForEditionDTO
    {
        [ProtoIgnore] public System.Drawing.Color BackColor { get; set; }
        /// <summary>
        /// The same ARGB round trip again, so BackColor survives serialization only through this
        /// private property.
        /// </summary>
        [ProtoMember(501)] private int BackColorArgb { get { return BackColor.ToArgb(); } set { BackColor = System.Drawing.Color.FromArgb(value); } }
        public byte[] ImageContent { get; set; }
        public string Text { get; set; }
    }
}
