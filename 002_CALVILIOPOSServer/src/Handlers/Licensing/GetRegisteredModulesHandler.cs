/*
 * Answers a registered-modules request with the module names the server exposes. Names come from
 * the loaded license, and the stock module name is appended when server settings enable it. A
 * universal license replaces the whole list with the full module set.
 */
using System.Linq;
using CALVILIO.POS.Bus.Licensing.Messages;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Infrastructure.Licensing;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Infrastructure.System;

namespace CALVILIO.POS.Server.Handlers.Licensing
{
 /// <summary>
/// Handler for <see cref="GetRegisteredModulesRequest"/>.
/// </summary>
[HandlessAttribute(typeof(GetRegisteredModulesRequest))]
public class GetRegisteredModulesHandler :
    AutoCommitMessageHandler<GetRegisteredModulesRequest>
    {
    private readonly LicenseContainer licenseContainer;
    private readonly IObjectPersister<ServerSettings> serverSettingsStore;

    public GetRegisteredModulesHandler(
        LicenseContainer licenseContainer,
        IObjectPersister<ServerSettings> serverSettingsStore)
        {
        this.licenseContainer = licenseContainer;
        this.serverSettingsStore = serverSettingsStore;
        }

    protected override AbstractMessage Process(GetRegisteredModulesRequest request)
        {
        ServerSettings settings = serverSettingsStore.Load();
        // Settings are read on each request. For example, license names {A, B} with
        // EnableStockModule on give {A, B, PurchasesAndStock}, and with it off give {A, B}.
        var modules = settings.EnableStockModule
            ? licenseContainer.GetModuleNames().Concat(new[] { "PurchasesAndStock" }).ToArray()
            : licenseContainer.GetModuleNames().ToArray();

        // A universal license ignores the computed list, including the stock flag, and returns
        // ModuleNames.ALL instead.
        var response = new GetRegisteredModulesResponse
            {
            Modules = licenseContainer.LicenseType == CALVILIO.POS.Common.Licensing.LicenseType.Universal ? CALVILIO.POS.Common.ModuleNames.ALL : modules
            };

        return response;
        }
    }
}
