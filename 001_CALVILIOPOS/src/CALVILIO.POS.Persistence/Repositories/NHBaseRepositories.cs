using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using CALVILIO.POS.Domain;
using CALVILIO.Stack.Repositories;
using NHibernate.Linq;

namespace CALVILIO.POS.Persistence.Repositories
{
    /// <summary>
    /// Entities that documents keep referring to are never removed: deleting one marks it, and
    /// FindAll lists only the ones in use (FindById still finds a deleted one).
    /// </summary>
    public class NHLogicalDeletionRepository<T> : NHRepository<T> where T : LogicalDeletionEntity<T>
    {
        public override IList<T> FindAll()
        {
            return Session.Query<T>().Where(x => x.DeletionDate == null).ToList();
        }

        public override void Delete(T entity)
        {
            entity.Delete();
            Session.SaveOrUpdate(entity);
        }

        protected IList<T> FindActive(Expression<Func<T, bool>> condition)
        {
            return Session.Query<T>().Where(x => x.DeletionDate == null).Where(condition).ToList();
        }
    }

    public static class RepositoryExtensions
    {
        /// <summary>Deletes one by one (so their collections go too) the entities the condition selects.</summary>
        public static void DeleteWhere<T>(this NHibernate.ISession session, Expression<Func<T, bool>> condition)
        {
            foreach (var entity in session.Query<T>().Where(condition).ToList())
                session.Delete(entity);
        }
    }
}
