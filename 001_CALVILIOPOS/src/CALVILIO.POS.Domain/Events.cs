/*
 * Dispatches domain events in two stages: callbacks registered on the current thread run first,
 * then every IDomainEventListener<T> the IoC container resolves for the event type, unless the
 * current profile is MasterDataProcessing or no container is set. Callback lists and profile
 * stacks are thread-static, so registrations, scopes and profiles made on one thread never affect
 * events raised on another. NewScope, Register and UseProfile each return a disposable that undoes
 * them. Disposal restores a saved list or pops the top profile, so scopes and profiles should be
 * disposed in the reverse order they were opened. The remaining classes are event payloads whose
 * properties are set only in their constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Documents;
using CALVILIO.POS.Domain.EventListeners;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.Stack.Castle;

namespace CALVILIO.POS.Domain.EventListeners
{
    /// <summary>
    /// Contravariant in T, so a listener written for a base event type can be assigned where a
    /// listener for a derived event is expected.
    /// </summary>
    public interface IDomainEventListener<in T> where T : Events.DomainEvent
    {
        void Notify(T args);
    }
}

namespace CALVILIO.POS.Domain.Events
{
    public abstract class DomainEvent
    {
    }

    public static class DomainEvents
    {
        /// <summary>
        /// Delegates are stored untyped and filtered by Action&lt;T&gt; at raise time; the list is
        /// null until the first Register or NewScope on this thread.
        /// </summary>
        [ThreadStatic] private static List<Delegate> handlers;
        [ThreadStatic] private static Stack<DomainEventProfile> profiles;

        public static DomainEventProfile CurrentProfile
        {
            // With no UseProfile on this thread, or after all of them have been disposed, the
            // default profile applies.
            get { return profiles != null && profiles.Count > 0 ? profiles.Peek() : DomainEventProfile.Default; }
        }

        /// <summary>
        /// Handlers registered before the scope are not called while it is open; disposing puts
        /// back the exact list that was current before it, together with its handlers.
        /// </summary>
        public static IDisposable NewScope()
        {
            var saved = handlers;
            handlers = new List<Delegate>();
            return new Disposer(() => handlers = saved);
        }

        public static IDisposable Register<T>(Action<T> callback) where T : DomainEvent
        {
            if (handlers == null)
                handlers = new List<Delegate>();
            // The list is captured so the returned disposer removes the callback from the list it
            // joined, even if a scope has since swapped the thread's current list.
            var list = handlers;
            list.Add(callback);
            return new Disposer(() => list.Remove(callback));
        }

        public static IDisposable UseProfile(DomainEventProfile profile)
        {
            if (profiles == null)
                profiles = new Stack<DomainEventProfile>();
            profiles.Push(profile);
            // Disposal pops whatever is on top, not necessarily this profile, so nested profiles
            // must be disposed innermost first.
            return new Disposer(() => profiles.Pop());
        }

        public static void Raise<T>(T args) where T : DomainEvent
        {
            // The snapshot lets handlers register or dispose other handlers during dispatch
            // without breaking the loop. Because Action is contravariant, a callback registered
            // for a base event type also matches. Local callbacks run even under
            // MasterDataProcessing.
            if (handlers != null)
                foreach (var handler in handlers.OfType<Action<T>>().ToArray())
                    handler(args);

            // Master-data imports are not echoed back to the integration listeners.
            if (CurrentProfile == DomainEventProfile.MasterDataProcessing || IoC.Container == null)
                return;
            // When no listener component is registered for this event type, an empty array is used
            // and nothing more happens.
            var listeners = IoC.Container.Kernel.HasComponent(typeof(IDomainEventListener<T>))
                ? IoC.Container.ResolveAll<IDomainEventListener<T>>()
                : new IDomainEventListener<T>[0];
            foreach (var listener in listeners)
                listener.Notify(args);
        }

        private class Disposer : IDisposable
        {
            private Action action;

            public Disposer(Action action)
            {
                this.action = action;
            }

            public void Dispose()
            {
                // Clearing the action after the first run makes a second Dispose do nothing.
                if (action != null)
                    action();
                action = null;
            }
        }
    }

    public class DayClosedEvent : DomainEvent
    {
        public DayClosedEvent(PosCloseOut closeOut) { CloseOut = closeOut; }
        public PosCloseOut CloseOut { get; private set; }
    }

    public class SystemDayClosedEvent : DomainEvent
    {
        public SystemDayClosedEvent(SystemCloseOut closeOut) { CloseOut = closeOut; }
        public SystemCloseOut CloseOut { get; private set; }
    }

    public class CashTransactionRegisteredEvent : DomainEvent
    {
        public CashTransactionRegisteredEvent(CashTransaction transaction) { Transaction = transaction; }
        public CashTransaction Transaction { get; private set; }
    }

    public class InvoiceCreatedEvent : DomainEvent
    {
        public InvoiceCreatedEvent(Invoice invoice) { Invoice = invoice; }
        public Invoice Invoice { get; private set; }
    }

    public class InvoicePaymentChangedEvent : DomainEvent
    {
        public InvoicePaymentChangedEvent(Invoice invoice) { Invoice = invoice; }
        public Invoice Invoice { get; private set; }
    }

    public class DeliveryNoteCreatedEvent : DomainEvent
    {
        public DeliveryNoteCreatedEvent(DeliveryNote deliveryNote) { DeliveryNote = deliveryNote; }
        public DeliveryNote DeliveryNote { get; private set; }
    }

    public class DeliveryNotePaymentAddedEvent : DomainEvent
    {
        public DeliveryNotePaymentAddedEvent(DeliveryNote deliveryNote) { DeliveryNote = deliveryNote; }
        public DeliveryNote DeliveryNote { get; private set; }
    }

    public class DeliveryNoteCancelledEvent : DomainEvent
    {
        /// <summary>
        /// Carries both the note being cancelled and the note created to cancel it.
        /// </summary>
        public DeliveryNoteCancelledEvent(DeliveryNote originalNote, DeliveryNote cancellationNote)
        {
            OriginalNote = originalNote;
            CancellationNote = cancellationNote;
        }

        public DeliveryNote OriginalNote { get; private set; }
        public DeliveryNote CancellationNote { get; private set; }
    }

    public class SalesOrderCreatedEvent : DomainEvent
    {
        public SalesOrderCreatedEvent(SalesOrder salesOrder) { SalesOrder = salesOrder; }
        public SalesOrder SalesOrder { get; private set; }
    }

    public class SalesOrderPaymentAddedEvent : DomainEvent
    {
        public SalesOrderPaymentAddedEvent(SalesOrder salesOrder) { SalesOrder = salesOrder; }
        public SalesOrder SalesOrder { get; private set; }
    }

    public class SalesOrderCancelledEvent : DomainEvent
    {
        public SalesOrderCancelledEvent(SalesOrder salesOrder) { SalesOrder = salesOrder; }
        public SalesOrder SalesOrder { get; private set; }
    }

    public class PrinterFailedEvent : DomainEvent
    {
        public PrinterFailedEvent(string errorMessage) { ErrorMessage = errorMessage; }
        public string ErrorMessage { get; private set; }
    }
}
