using System;
using System.Linq;
using Castle.MicroKernel;
using CALVILIO.POS.Common;

namespace CALVILIO.POS.Infrastructure.CastleHandlerSelectors
{
    /// <summary>
    /// Where a service has an implementation for each edition, picks the one of the running build:
    /// the class named Mini… for the Mini edition, the other one for Standard.
    /// </summary>
    public class ComponentByBuildTypeSelector : IHandlerSelector
    {
        private const string MINI_PREFIX = "Mini";

        public bool HasOpinionAbout(string key, Type service)
        {
            return true;
        }

        public IHandler SelectHandler(string key, Type service, IHandler[] handlers)
        {
            if (handlers.Length < 2)
                return null;
            var mini = handlers.Where(IsMini).ToArray();
            if (mini.Length == 0 || mini.Length == handlers.Length)
                return null;
            return BuildType.Current.Choose(() => handlers.First(x => !IsMini(x)), () => mini[0]);
        }

        private static bool IsMini(IHandler handler)
        {
            var implementation = handler.ComponentModel.Implementation;
            return implementation != null && implementation.Name.StartsWith(MINI_PREFIX, StringComparison.Ordinal);
        }
    }
}
