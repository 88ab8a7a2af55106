/*
 * Applies the stored price list schedule to every point of sale and logs each point whose price
 * list changed. The first Start applies the schedule at once. Every Start then arms a one-shot
 * timer for the next whole minute, and the timer callback disarms it, applies the schedule and
 * calls Start to re-arm it. Failures are logged and counted, and after more than ten in a row the
 * exception is rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using CALVILIO.Common.Extensions;
using CALVILIO.Common.System;

using log4net;
using NHibernate;
using CALVILIO.POS.Domain.Services;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Server.Services.Impl
{
    public class PriceListManager: IPriceListManager
    {
        private const int MAX_FAILURES = 10;

        private bool isFirstStart = true;
        private readonly ILog log;
        private readonly IPriceListSchedulerDAO dao;
        private readonly IPosRepository repository;
        private readonly Timer timer;
        private int failureCount;

        public PriceListManager(IPriceListSchedulerDAO dao, IPosRepository repository, ILog log)
        {
            this.dao = dao;
            this.repository = repository;
            this.log = log;
            timer = new Timer(x =>
            {
                Stop();
                ApplyPriceListSchedule();
                Start();
            });
        }

        public void Start()
        {
            if (isFirstStart)
            {
                isFirstStart = !isFirstStart;
                ApplyPriceListSchedule();
            }
            // Sets the due time to the next whole minute: at 12 seconds past, 60 - 12 = 48 gives
            // 48000 ms, and at second 0 it is a full 60 s. A period of -1 makes the timer fire
            // only once.
            int differenceInSeconds = 60 - SystemTime.Now().Second;
            timer.Change((differenceInSeconds) * 1000, -1);
        }

        public void Stop()
        {
            timer.Change(-1, -1);
        }

        private void ApplyPriceListSchedule()
        {
            try
            {
                log.Debug("Actualizando tarifas");
                using (IUnitOfWork unitOfWork = UnitOfWork.Start())
                using (ITransaction tx = UnitOfWork.CurrentSession.BeginTransaction())
                {
                    PriceListScheduler schedule = dao.Load();
                    Pos[] allPos = repository.FindAll().ToArray();
                    // Names are captured before and after Apply because Apply changes the price
                    // lists on these same Pos objects. Old and new entries are matched by
                    // point-of-sale name.
                    var oldPriceLists = allPos.Select(x => new { Pos = x.Name, PriceList = x.PriceList.Name }).ToArray();
                    schedule.Apply(allPos);
                    var newPriceLists = allPos.Select(x => new { Pos = x.Name, PriceList = x.PriceList.Name }).ToArray();

                    foreach (var newPriceList in newPriceLists)
                    {
                        var oldPriceList = oldPriceLists.First(x => x.Pos == newPriceList.Pos);
                        if (newPriceList.PriceList != oldPriceList.PriceList)
                        {
                            log.InfoFormat("Cambiada tarifa para el punto de venta {0}. Tarifa anterior: {1}. Nueva Tarifa: {2}",
                                newPriceList.Pos, oldPriceList.PriceList, newPriceList.PriceList);
                        }
                    }

                    failureCount = 0;
                    tx.Commit();
                }
                log.Debug("Tarifas actualizadas");
            }
            catch (Exception ex)
            {
                log.Error("No se ha podido aplicar la planificación de tarifas. Número de Fallos: {0}".F(failureCount), ex);
                // The count is logged before it is incremented. Once it passes MAX_FAILURES, the
                // exception propagates, and in the timer callback Start is then never reached, so
                // the timer stays disarmed.
                if(++failureCount > MAX_FAILURES)
                {
                    throw;
                }
            }
        }
    }
}
