using System.Collections.Generic;
using CALVILIO.Stack.Persistence;
using NHibernate;

namespace CALVILIO.Stack.Repositories
{
    /// <summary>The operations every repository of an entity offers.</summary>
    public interface IRepository<T> where T : class
    {
        /// <summary>The entity with the id, or null.</summary>
        T FindById(int id);

        IList<T> FindAll();
        void Save(T entity);
        void Delete(T entity);
    }

    /// <summary>Base of the NHibernate repositories: works in the current thread's unit of work.</summary>
    public class NHRepository<T> : IRepository<T> where T : class
    {
        protected ISession Session
        {
            get { return UnitOfWork.CurrentSession; }
        }

        public virtual T FindById(int id)
        {
            return Session.Get<T>(id);
        }

        public virtual IList<T> FindAll()
        {
            return Session.QueryOver<T>().List();
        }

        public virtual void Save(T entity)
        {
            Session.SaveOrUpdate(entity);
        }

        public virtual void Delete(T entity)
        {
            Session.Delete(entity);
        }
    }
}
