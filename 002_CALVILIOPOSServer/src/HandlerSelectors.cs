/*
 * Two Windsor handler selectors that choose which of several registered components serves a
 * service. The first uses a module's switch in the server settings, keyed by service interface
 * name, to choose between the real component and its Null-prefixed one; for services in the scale
 * system's namespace, it picks the implementation whose name begins with the installed scale type.
 * The second chooses between DEMO_-prefixed and regular handlers by the licences. Each reads
 * settings or licences once, when it is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Licensing;
using Castle.MicroKernel;

namespace CALVILIO.POS.Server
{
    /// <summary>
    /// Picks between the real component of a module and its Null… twin by the module's switch in
    /// the server settings, and between the Dibal and Epelsa components of the scale system by the
    /// installed scale type.
    /// </summary>
    public class ActiveModulesHandlerSelector : IHandlerSelector
    {
        private const string NULL_PREFIX = "Null";
        private static readonly string[] ScalePrefixes = { "Dibal", "Epelsa" };

        private readonly ServerSettings settings;
        /// <summary>
        /// Keyed by the interface's short name, so a service with that name in any namespace
        /// matches; the auto-import manager needs both its module switch and its auto-import switch
        /// on.
        /// </summary>
        private readonly Dictionary<string, Func<ServerSettings, bool>> moduleSwitches = new Dictionary<string, Func<ServerSettings, bool>>
            {
                { "IEmailingManager", s => s.EnableEmailingModule },
                { "IMyAgoraManager", s => s.EnableMyAgoraModule },
                { "IPriceListManager", s => s.EnablePriceListSchedulerModule },
                { "IIntegrationServicesAutoImportManager", s => s.EnableIntegrationServicesModule && s.EnableIntegrationServicesAutoImport },
                { "IXmlIntegrationService", s => s.EnableIntegrationServicesModule },
                { "IScaleSystemManager", s => s.EnableScaleSystemModule },
                { "IScaleSystemBarcodeProcessor", s => s.EnableScaleSystemModule },
                { "IZapperManager", s => s.EnableZapperModule },
                { "IStockService", s => s.EnableStockModule }
            };

        public ActiveModulesHandlerSelector(ServerSettings settings)
        {
            this.settings = settings;
        }

        public bool HasOpinionAbout(string key, Type service)
        {
            // The namespace test makes every scale-system service subject to this selector;
            // SelectHandler returns null for those without prefixed implementations, which leaves
            // the choice to the container.
            return moduleSwitches.ContainsKey(service.Name) || service.Namespace == typeof(ScaleSystem.IScaleSystemManager).Namespace;
        }

        public IHandler SelectHandler(string key, Type service, IHandler[] handlers)
        {
            // With zero or one handler there is nothing to choose, and null lets the kernel pick
            // as usual.
            if (handlers.Length < 2)
                return null;
            Func<ServerSettings, bool> isOn;
            if (moduleSwitches.TryGetValue(service.Name, out isOn))
            {
                bool on = isOn(settings);
                // A handler qualifies when its being Null-prefixed differs from the switch: switch
                // on takes the first non-Null handler, switch off the first Null one.
                return handlers.FirstOrDefault(h => ImplementationName(h).StartsWith(NULL_PREFIX, StringComparison.Ordinal) != on);
            }
            // Matched case-insensitively against the start of each implementation name; null when
            // no implementation begins with the installed type's name.
            var installed = settings.ScaleType.ToString();
            if (ScalePrefixes.Any(p => handlers.Any(h => ImplementationName(h).StartsWith(p, StringComparison.Ordinal))))
                return handlers.FirstOrDefault(h => ImplementationName(h).StartsWith(installed, StringComparison.OrdinalIgnoreCase));
            return null;
        }

        internal static string ImplementationName(IHandler handler)
        {
            var implementation = handler.ComponentModel.Implementation;
            return implementation == null ? "" : implementation.Name;
        }
    }

    /// <summary>
    /// Under a demo licence a request served by a DEMO_… handler goes to it; otherwise (a licence
    /// or none at all) to the regular handler.
    /// </summary>
    public class CurrentLicenseHandlerSelector : IHandlerSelector
    {
        private const string DEMO_PREFIX = "DEMO_";
        private readonly bool isDemo;

        public CurrentLicenseHandlerSelector(LicenseContainer licenseContainer)
        {
            // Any demo licence among those loaded puts the whole server in demo mode.
            isDemo = licenseContainer.GetLicenses().Any(x => x.IsDemo);
        }

        public bool HasOpinionAbout(string key, Type service)
        {
            // Only request-handler services are judged; mappers and other services keep the
            // default choice.
            return service.IsGenericType && service.GetGenericTypeDefinition() == typeof(Handlers.Common.AbstractMessageHandler<>);
        }

        public IHandler SelectHandler(string key, Type service, IHandler[] handlers)
        {
            if (handlers.Length < 2)
                return null;
            // Takes the first handler whose DEMO_ prefix matches the licence state; null, and so
            // the default, if none does.
            return handlers.FirstOrDefault(h => ActiveModulesHandlerSelector.ImplementationName(h).StartsWith(DEMO_PREFIX, StringComparison.Ordinal) == isDemo);
        }
    }
}
