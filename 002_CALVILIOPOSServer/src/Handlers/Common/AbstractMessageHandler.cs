using System;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;
using log4net;

namespace CALVILIO.POS.Server.Handlers.Common
{
    /// <summary>
    /// Base class for bus request handlers. Each message runs inside its own unit of work and its
    /// own domain event scope.
    /// </summary>
    public abstract class AbstractMessageHandler<T> : IMessageHandler where T : AbstractMessage
    {
        private ErrorMessage error;

        public abstract AbstractMessage Handle(T message);

        /// <summary>
        /// Override the standard message handler to automatically handle the UOW that encapsulates the transaction.
        /// </summary>
        /// <param name="message"></param>
        public virtual AbstractMessage Handle(AbstractMessage message)
        {
            // Joins an open unit of work if there is one. The event scope limits handlers
            // registered through On to this message.
            using (UnitOfWork.Start(UnitOfWorkNestingOptions.CreateNewOrNestUnitOfWork))
            using (DomainEvents.NewScope())
            {
                var response = Handle((T)message);
                // An error set through FailWith replaces whatever response Handle returned.
                return error ?? response;
            }
        }

        protected void FailWith<TError>() where TError : ErrorMessage, new()
        {
            FailWith<TError>(x => { });
        }

        protected void FailWith<TError>(Action<TError> configureError) where TError : ErrorMessage, new()
        {
            error = new TError();
            // The error is stored before configureError runs on it.
            configureError((TError)error);
        }

        protected void FailWith(ErrorMessage error)
        {
            this.error = error;
        }
        
        /// <summary>
        /// Puts the message handler in a position to handle the specified domain event if it
        /// happens to be raised during the processing of the message. The action passed here
        /// should be as simple as possible and if possible only to collect data about the event
        /// that could then be analyzed by the overridden <see cref="AbstractMessageHandler{T}.Handle(T)"/>
        /// method once the message has been processed.
        /// </summary>
        protected void On<TEvent>(Action<TEvent> action) where TEvent : DomainEvent
        {
            DomainEvents.Register(action);
        }
    }

    /// <summary>
    /// Commits once Process returns. If Process throws, the transaction is disposed without a
    /// commit.
    /// </summary>
    public abstract class AutoCommitMessageHandler<T> : AbstractMessageHandler<T> where T : AbstractMessage
    {
        protected abstract AbstractMessage Process(T request);

        public override AbstractMessage Handle(T message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var response = Process(message);
                // The commit also happens when Process called FailWith, because the error changes
                // only the response.
                tx.Commit();

                return response;
            }
        }
    }
}
