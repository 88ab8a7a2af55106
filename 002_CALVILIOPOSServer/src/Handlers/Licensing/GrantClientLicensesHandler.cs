/*
 * Works out which module licenses a client should get and requests each one from the license
 * manager for the client's machine id. Process looks up the point of sale and falls back to
 * Pos.Null when it isn't found. GrantRequiredLicenses then loads the server settings once and
 * joins the results of five checks, each yielding zero or one license. Every check requires the
 * sender's application to be the one IsPosApplication accepts. The regular check also needs a
 * server machine type, the cash-control check needs the point of sale's flag, and the rest need a
 * module flag in the settings.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Licensing.DTOs;
using CALVILIO.POS.Bus.Licensing.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Licensing;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Licensing
{
    public class GrantClientLicensesHandler : AutoCommitMessageHandler<GrantClientLicensesRequest>
    {
        private readonly ILicenseManager manager;
        private readonly IObjectPersister<ServerSettings> settingsStore;
        private readonly IPosRepository repository;

        public GrantClientLicensesHandler(ILicenseManager manager, IPosRepository repository, IObjectPersister<ServerSettings> settingsStore)
        {
            this.manager = manager;
            this.settingsStore = settingsStore;
            this.repository = repository;
        }

        protected override AbstractMessage Process(GrantClientLicensesRequest request)
        {
            // The Pos.Null fallback keeps the cash-control check from reading UseCashControl on a
            // null reference when the id matches no point of sale.
            var pos = repository.FindById(request.PosId) ?? Pos.Null;
            GrantedLicenseDTO[] licenses = GrantRequiredLicenses(request.Sender, pos, request.MachineId);

            return new GrantClientLicensesResponse
                       {
                           Licenses = licenses
                       };
        }

        /// <summary>
        /// Example: a server running the accepted application, at a point of sale with cash control
        /// and with only traceability enabled in the settings, gets three entries: POS, CashControl
        /// and Traceability, in that order. Any other application name gets an empty array.
        /// </summary>
        private GrantedLicenseDTO[] GrantRequiredLicenses(SenderDTO sender, Pos pos, string machineId)
        {
            var licenses = new List<GrantedLicenseDTO>();
            var settings = settingsStore.Load();
            licenses.AddRange(RequestRegularLicense(sender.MachineType, sender.ApplicationName, machineId));
            licenses.AddRange(RequestCashControlLicense(sender.ApplicationName, pos, machineId));
            licenses.AddRange(RequestSizingAndColorsLicense(settings, sender.ApplicationName, machineId));
            licenses.AddRange(RequestTraceabilityLicense(settings, sender.ApplicationName, machineId));
            licenses.AddRange(RequestAppointmentsLicense(settings, sender.ApplicationName, machineId));
            return licenses.ToArray();
        }

        /// <summary>
        /// Each Request...License method is an iterator, so the license manager is only called when
        /// AddRange enumerates it. A false condition yields an empty sequence, not null.
        /// </summary>
        private IEnumerable<GrantedLicenseDTO> RequestRegularLicense(MachineType machineType, string application, string machineId)
        {
            if (machineType == MachineType.Server && IsPosApplication(application))
            {
                yield return RequestLicense("POS", machineId);
            }
        }

        private IEnumerable<GrantedLicenseDTO> RequestCashControlLicense(string application, Pos pos, string machineId)
        {
            if (IsPosApplication(application) && pos.UseCashControl)
            {
                yield return RequestLicense("CashControl", machineId);
            }
        }

        private IEnumerable<GrantedLicenseDTO> RequestSizingAndColorsLicense(ServerSettings settings, string application,
                                                                             string machineId)
        {
            if (settings.EnableSizingAndColorsModule && IsPosApplication(application))
            {
                yield return RequestLicense("SizingAndColors", machineId);
            }
        }

        private IEnumerable<GrantedLicenseDTO> RequestAppointmentsLicense(ServerSettings settings, string application,
                                                                          string machineId)
        {

            if (settings.EnableAppointmentsModule && IsPosApplication(application))
            {
                yield return RequestLicense("Schedule", machineId);
            }
        }

        private IEnumerable<GrantedLicenseDTO> RequestTraceabilityLicense(ServerSettings settings, string application,
                                                      string machineId)
        {
            if (settings.EnableTraceabilityModule && IsPosApplication(application))
            {
                yield return RequestLicense("Traceability", machineId);
            }
        }

        /// <summary>
        /// This is an exact, case-sensitive string comparison, and a null application name returns
        /// false.
        /// </summary>
        private bool IsPosApplication(string applicationName)
        {
            return applicationName == "Agora";
        }

        /// <summary>
        /// The DTO pairs the module name with whatever license type the manager returns for that
        /// module and machine.
        /// </summary>
        private GrantedLicenseDTO RequestLicense(string module, string machineId)
        {
            var license = manager.RequestLicense(module, machineId);
            return new GrantedLicenseDTO
                       {
                           ModuleName = module,
                           LicenseType = license
                       };
        }
    }
}
