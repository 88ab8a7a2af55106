/*
 * Exports the configuration of all scale counters to the scale system's working folder and audits
 * the export. It reads the folder from the stored server settings and fails with a localized
 * ApplicationException when the folder does not exist. It then starts the export process through
 * the controller and writes all counters with the exporter. The exporter's details are placed both
 * in the audit event and in the response.
 */
using System.IO;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.ScaleSystem;
using CALVILIO.POS.Server.Services;
using System;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ScaleCounters
{
    public class SendScaleSystemConfigurationHandler : AutoCommitMessageHandler<SendScaleSystemConfigurationRequest>
    {
        private readonly IScaleSystemDataExporter exporter;
        private readonly IAuditEventDAO audit;
        private readonly IScaleSystemServiceController controller;
        private readonly IObjectPersister<ServerSettings> settingsStore;
        private readonly IScaleCounterRepository repository;

        public SendScaleSystemConfigurationHandler(IScaleSystemDataExporter exporter, 
                                                   IAuditEventDAO audit, 
                                                   IScaleSystemServiceController controller, 
                                                   IObjectPersister<ServerSettings> settingsStore,
                                                   IScaleCounterRepository repository)
        {
            this.exporter = exporter;
            this.repository = repository;
            this.settingsStore = settingsStore;
            this.controller = controller;
            this.audit = audit;
        }

        protected override AbstractMessage Process(SendScaleSystemConfigurationRequest request)
        {
            var scaleCounters = repository.FindAll();
            // The folder is reread from the settings store on every request, so a changed setting
            // applies to the next send.
            var workingFolder = settingsStore.Load().ScaleSystemWorkingFolder;

            // The check comes before the export process is launched, so an invalid path stops the
            // request before anything starts.
            if ( !Directory.Exists( workingFolder ) )
            {
                throw new ApplicationException(Localize.Text(Msg.MSG_INVALID_SCALE_SYSTEM_EXPORTER_PATH));
            }

            // The controller's export process is launched before ExportAll writes the data.
            controller.LaunchExportProcess();

            // ExportAll receives every counter returned by FindAll together with the verified
            // folder. Its return value is audited and sent back as Result.
            var details = exporter.ExportAll(scaleCounters, workingFolder);                
                               
            audit.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.ScaleCounterDataExportedOk, request).Text(Msg.MSG_SCALE_COUNTERS_DATA_EXPORTED).Details(details));
            
           return new SendScaleSystemConfigurationResponse {
                    Result = details
                  };
        }
    }
}
