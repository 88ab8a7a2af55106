namespace CALVILIO.POS.Common
{
    /// <summary>
    /// Base of the persistent entities: the identifier lives in the private field "id" (NHibernate
    /// fills it, and integration services set it by reflection). Two entities of the same type are
    /// equal when they have the same non-zero id; an entity without id is equal only to itself.
    /// </summary>
    public abstract class Entity<T> where T : Entity<T>
    {
        private int id;

        public virtual int Id
        {
            get { return id; }
        }

        public override bool Equals(object obj)
        {
            var other = obj as T;
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return id != 0 && other.Id != 0 && id == other.Id;
        }

        public override int GetHashCode()
        {
            return id == 0 ? base.GetHashCode() : id.GetHashCode();
        }
    }
}
