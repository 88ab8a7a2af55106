using System;
using CALVILIO.Stack.Persistence.Impl;
using NHibernate;

namespace CALVILIO.Stack.Persistence
{
    public enum UnitOfWorkNestingOptions
    {
        /// <summary>Always opens a unit of work with its own session (what Start() does).</summary>
        CreateNewUnitOfWork,

        /// <summary>Joins the unit of work open on this thread, or opens one when there is none.</summary>
        CreateNewOrNestUnitOfWork
    }

    /// <summary>
    /// The unit of work of the current thread: one NHibernate session from the factory given to Init.
    /// Each thread has its own. A unit of work opened over another hides it until it is disposed; one
    /// that joins (CreateNewOrNestUnitOfWork) shares its session and disposing it leaves that open.
    /// </summary>
    public static class UnitOfWork
    {
        [ThreadStatic]
        private static RootUnitOfWork current;

        private static volatile NHUnitOfWorkFactory factory;

        public static void Init(NHUnitOfWorkFactory unitOfWorkFactory)
        {
            factory = unitOfWorkFactory;
        }

        public static IUnitOfWork Start()
        {
            return Start(UnitOfWorkNestingOptions.CreateNewUnitOfWork);
        }

        public static IUnitOfWork Start(UnitOfWorkNestingOptions options)
        {
            if (options == UnitOfWorkNestingOptions.CreateNewOrNestUnitOfWork && current != null)
                return new JoinedUnitOfWork(current);
            var sessionFactory = factory;
            if (sessionFactory == null)
                throw new InvalidOperationException("UnitOfWork.Init has not been called.");
            current = new RootUnitOfWork(sessionFactory.OpenSession(), current);
            return current;
        }

        public static IUnitOfWork Current
        {
            get { return GetCurrent(); }
        }

        public static ISession CurrentSession
        {
            get { return GetCurrent().Session; }
        }

        /// <summary>Closes the session factory; a later Start needs a new Init.</summary>
        public static void DisposeUnitOfWorkFactory()
        {
            var old = factory;
            factory = null;
            if (old != null)
                old.Dispose();
        }

        private static RootUnitOfWork GetCurrent()
        {
            if (current == null)
                throw new InvalidOperationException("No unit of work has been started on this thread.");
            return current;
        }

        private class RootUnitOfWork : IUnitOfWork
        {
            private readonly RootUnitOfWork previous;
            private bool disposed;

            public RootUnitOfWork(ISession session, RootUnitOfWork previous)
            {
                Session = session;
                this.previous = previous;
            }

            public ISession Session { get; private set; }

            public IGenericTransaction BeginTransaction()
            {
                var open = Session.GetCurrentTransaction();
                if (open != null && open.IsActive)
                    return new JoinedTransaction(open);
                return new OwnTransaction(Session.BeginTransaction());
            }

            public void Flush()
            {
                Session.Flush();
            }

            public void Dispose()
            {
                if (disposed)
                    return;
                disposed = true;
                if (current == this)
                    current = previous;
                Session.Dispose();
            }
        }

        private class JoinedUnitOfWork : IUnitOfWork
        {
            private readonly RootUnitOfWork root;

            public JoinedUnitOfWork(RootUnitOfWork root)
            {
                this.root = root;
            }

            public IGenericTransaction BeginTransaction()
            {
                return root.BeginTransaction();
            }

            public void Flush()
            {
                root.Flush();
            }

            public void Dispose()
            {
            }
        }

        /// <summary>Disposing it without Commit rolls it back.</summary>
        private class OwnTransaction : IGenericTransaction
        {
            private readonly ITransaction transaction;

            public OwnTransaction(ITransaction transaction)
            {
                this.transaction = transaction;
            }

            public void Commit()
            {
                transaction.Commit();
            }

            public void Rollback()
            {
                transaction.Rollback();
            }

            public void Dispose()
            {
                transaction.Dispose();
            }
        }

        /// <summary>
        /// A transaction begun while another is active: the outer one decides. Commit leaves the work
        /// to the outer commit; Rollback rolls back the whole transaction at once.
        /// </summary>
        private class JoinedTransaction : IGenericTransaction
        {
            private readonly ITransaction transaction;

            public JoinedTransaction(ITransaction transaction)
            {
                this.transaction = transaction;
            }

            public void Commit()
            {
            }

            public void Rollback()
            {
                if (transaction.IsActive)
                    transaction.Rollback();
            }

            public void Dispose()
            {
            }
        }
    }
}
