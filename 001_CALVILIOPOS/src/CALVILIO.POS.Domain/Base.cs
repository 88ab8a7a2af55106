/*
 * Common domain building blocks: a base for entities deleted by stamping a date rather than
 * removed, an id-and-name pair set only at construction, the display style shared by stylable
 * items, the domain's exception type and the profiles domain events can run under.
 */
using System;
using System.Drawing;
using CALVILIO.POS.Common;

namespace CALVILIO.POS.Domain
{
    public abstract class LogicalDeletionEntity<T> : Entity<T> where T : Entity<T>
    {
        public virtual DateTime? DeletionDate { get; set; }

        public virtual bool IsDeleted
        {
            get { return DeletionDate.HasValue; }
        }

        /// <summary>
        /// Only the first call stamps the local current time, so deleting twice keeps the first
        /// date; clearing DeletionDate to null undoes the deletion, since IsDeleted only checks
        /// whether a date is set.
        /// </summary>
        public virtual void Delete()
        {
            if (!DeletionDate.HasValue)
                DeletionDate = DateTime.Now;
        }
    }

    public class NamedEntity
    {
        public NamedEntity(int id, string name)
        {
            Id = id;
            Name = name;
        }

        protected NamedEntity()
        {
        }

        public virtual int Id { get; protected set; }
        public virtual string Name { get; protected set; }
    }

    public interface IStylable
    {
        string Name { get; set; }
        Style Style { get; }
    }

    public class Style
    {
        public static readonly Color DefaultBackColor = Color.FromArgb(0xE0, 0xE0, 0xE0);

        /// <summary>
        /// Text starts null, BackColor takes DefaultBackColor and ImageId stays Guid.Empty.
        /// </summary>
        public Style()
            : this(null)
        {
        }

        public Style(string text)
        {
            Text = text;
            BackColor = DefaultBackColor;
        }

        public virtual string Text { get; set; }
        public virtual Color BackColor { get; set; }
        public virtual Guid ImageId { get; set; }
    }

    [Serializable]
    public class DomainException : Exception
    {
        public DomainException(string message)
            : base(message)
        {
        }

        public DomainException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    public enum DomainEventProfile
    {
        Default = 0,
        MasterDataProcessing = 1
    }
}
