using System;

namespace CALVILIO.POS.Persistence.Services.Impl
{
    /// <summary>An image of a style (button picture), keyed by the Guid that Style.ImageId holds (Mappings/ServerRows.hbm.xml).</summary>
    public class StoredImage
    {
        public virtual Guid Id { get; set; }
        public virtual byte[] Content { get; set; }
    }

    /// <summary>
    /// A saved display priority: the entity (its common type name and id) within its scope, which is
    /// a POS group (families and direct-sale products), a family or a category (their products).
    /// </summary>
    public class DisplayOrderItem
    {
        public virtual int Id { get; set; }
        public virtual string Scope { get; set; }
        public virtual int ScopeId { get; set; }
        public virtual string EntityTypeName { get; set; }
        public virtual int EntityId { get; set; }
        public virtual int Priority { get; set; }
    }
}
