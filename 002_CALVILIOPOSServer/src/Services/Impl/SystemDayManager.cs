using System;
using System.Threading;
using CALVILIO.Common.Extensions;
using CALVILIO.Common.System;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.Stack.Persistence;
using log4net;

namespace CALVILIO.POS.Server.Services.Impl {
    public class SystemDayManager : ISystemDayManager {
        private const int MAX_FAILURES = 10;

        private readonly Timer timer;
        private readonly ISystemSettingsDAO settingsDAO;
        private readonly ISystemCloseOutRepository closeOutRepository;
        private readonly ILog log;
        private readonly IForzeCloseDayService forzeCloseService;
        private readonly IMyAgoraManager myAgoraManager;
        private int failureCount;

        public SystemDayManager(ISystemSettingsDAO settingsDAO, ISystemCloseOutRepository closeOutRepository, ILog log, IForzeCloseDayService forzeCloseService, IMyAgoraManager myAgoraManager) {
            this.settingsDAO = settingsDAO;
            this.myAgoraManager = myAgoraManager;
            this.forzeCloseService = forzeCloseService;
            this.log = log;
            this.closeOutRepository = closeOutRepository;
            timer = new Timer(x => CloseDayIfNeeded());
        }

        public void Start() {
            // Todos los minutos el servidor compueba si hay que cerrar el sistema
            timer.Change(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(60));
        }

        public void Stop() {
            timer.Change(-1, -1);
        }

        public void CloseDayIfNeeded() {
            try {
                log.Debug("Comprobando si hay que cerrar sistema automáticamente...");
                bool mustCloseDay;

                using (IUnitOfWork uow = UnitOfWork.Start()) 
                using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction()) {
                    var settings = settingsDAO.Get();
                    var currentCloseOut = closeOutRepository.GetCurrent();
                    DateTime? currentDayOpenDate = currentCloseOut == null ? (DateTime?) null : currentCloseOut.OpenDate;

                    mustCloseDay = MustCloseDay(currentDayOpenDate, settings.AutoCloseTime);
                    if (mustCloseDay)
                        CloseDay();

                    transaction.Commit();
                }

                if (mustCloseDay)
                    myAgoraManager.Awake();
                
                failureCount = 0;
                log.Debug("Sistema cerrado automáticamente: {0}".F(mustCloseDay));
            }
            catch (Exception ex) {
                log.Error("No se ha podido aplicar la programación de cierres. Número de Fallos: {0}".F(failureCount), ex);
                if ((++failureCount) > MAX_FAILURES) throw;
            }
        }

        public static bool MustCloseDay(DateTime? openDate, TimeSpan? autoCloseTime) {
            if (!openDate.HasValue || !autoCloseTime.HasValue)
                return false;

            DateTime now = SystemTime.Now();

            // La fecha de apertura del día es diferente de la fecha actual (Hoy a las 23:00, AutoCloseTime diario a las 4:00, shift de un día -> Cierro el sistema y creo nueva programación)
            DateTime validDate = openDate.Value.Date;

            // La hora con la que abrieron el sistema en esa fecha es superior a la hora estipulada de cierre (ej. Hoy a las 21:00, AutoCloseTime diario a las 4:15, NO cierro el sistema)
            // PERO  (Hoy a las 3:00, AutoCloseTime diario a las 4:15, SI cierro el sistema)
            if (openDate.Value.TimeOfDay > autoCloseTime)
                validDate = openDate.Value.Date.AddDays(1);

            DateTime validDateTime = validDate.Add(autoCloseTime.Value);

            return now >= validDateTime;
        }

        protected virtual void CloseDay() {
            forzeCloseService.CloseAllOpenPos();
            log.Warn("Realizado cierre automático de sistema");
        }
    }
}
