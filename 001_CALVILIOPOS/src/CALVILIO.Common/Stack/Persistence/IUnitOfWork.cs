using System;

namespace CALVILIO.Stack.Persistence
{
    public interface IUnitOfWork : IDisposable
    {
        /// <summary>
        /// Begins a transaction on the unit of work's session. When one is already active there,
        /// the returned transaction joins it and the outer transaction decides the outcome.
        /// </summary>
        IGenericTransaction BeginTransaction();

        void Flush();
    }

    /// <summary>Disposing a transaction that was not committed rolls it back.</summary>
    public interface IGenericTransaction : IDisposable
    {
        void Commit();
        void Rollback();
    }
}
