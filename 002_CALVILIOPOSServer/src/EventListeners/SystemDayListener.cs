using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.EventListeners;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Server.EventListeners
{
    /// <summary>
    /// The first point of sale that opens its day while no system day is open opens the system
    /// day: a new system close-out numbered after the last one.
    /// </summary>
    public class SystemDayListener : IDomainEventListener<DayOpenedEvent>
    {
        private readonly ISystemCloseOutRepository repository;

        public SystemDayListener(ISystemCloseOutRepository repository)
        {
            this.repository = repository;
        }

        public void Notify(DayOpenedEvent args)
        {
            if (repository.GetCurrent() != null)
                return;
            var closeOut = new SystemCloseOut(repository.GetLastNumber() + 1, args.Pos.BusinessDay.Value, args.Pos.OpenerUser);
            repository.Add(closeOut);
            DomainEvents.Raise(new SystemDayOpenedEvent(closeOut.Number, closeOut.BusinessDay));
        }
    }
}
