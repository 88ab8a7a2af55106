using System;
using NHibernate;
using NHibernate.Cfg;

namespace CALVILIO.Stack.Persistence.Impl
{
    /// <summary>Builds the NHibernate session factory of the configuration; each unit of work opens a session of it.</summary>
    public class NHUnitOfWorkFactory : IDisposable
    {
        private readonly ISessionFactory sessionFactory;

        public NHUnitOfWorkFactory(Configuration configuration)
        {
            sessionFactory = configuration.BuildSessionFactory();
        }

        public ISession OpenSession()
        {
            return sessionFactory.OpenSession();
        }

        public void Dispose()
        {
            sessionFactory.Dispose();
        }
    }
}
