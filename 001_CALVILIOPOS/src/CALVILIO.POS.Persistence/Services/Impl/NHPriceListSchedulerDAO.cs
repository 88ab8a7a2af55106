/*
 * Loads and saves the price list scheduler as the whole set of PriceListSchedule rows, with Save
 * bringing the table in line with the scheduler's list.
 */
using System.Linq;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.Stack.Persistence;
using NHibernate.Linq;

namespace CALVILIO.POS.Persistence.Services.Impl
{
    /// <summary>The price list scheduler is the table of all stored schedules; saving it replaces that table.</summary>
    public class NHPriceListSchedulerDAO : IPriceListSchedulerDAO
    {
        public PriceListScheduler Load()
        {
            // Ordering by Id hands the scheduler its schedules in the same order on every load.
            return new PriceListScheduler(UnitOfWork.CurrentSession.Query<PriceListSchedule>().OrderBy(x => x.Id).ToList());
        }

        public void Save(PriceListScheduler scheduler)
        {
            var session = UnitOfWork.CurrentSession;
            // A stored row is deleted when the scheduler's Schedules no longer contain it.
            foreach (var stored in session.Query<PriceListSchedule>().ToList().Where(x => !scheduler.Schedules.Contains(x)))
                session.Delete(stored);
            // SaveOrUpdate inserts new schedules and updates the ones kept.
            foreach (var schedule in scheduler.Schedules)
                session.SaveOrUpdate(schedule);
        }
    }
}
