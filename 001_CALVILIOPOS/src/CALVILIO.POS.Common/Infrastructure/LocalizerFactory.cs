using System;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Impl;

namespace CALVILIO.POS.Infrastructure.Localization
{
    /// <summary>
    /// One localizer per thread, so each request (or window) keeps its own language. Localize follows
    /// it once configured with Localize.Configure(factory.GetCurrentThreadLocalizer).
    /// </summary>
    public interface ILocalizerFactory
    {
        /// <summary>The calling thread's localizer; a new one in the default language when it has none.</summary>
        ILocalizer GetCurrentThreadLocalizer();

        /// <summary>Drops the calling thread's localizer, so that thread starts again from the default language.</summary>
        void Destroy(ILocalizer localizer);
    }

    public class LocalizerFactory : ILocalizerFactory
    {
        [ThreadStatic]
        private static ILocalizer threadLocalizer;

        private readonly ILanguageProvider provider;
        private readonly IDefaultApplicationLanguageStore languageStore;

        public LocalizerFactory(ILanguageProvider provider, IDefaultApplicationLanguageStore languageStore)
        {
            this.provider = provider;
            this.languageStore = languageStore;
        }

        public ILocalizer GetCurrentThreadLocalizer()
        {
            if (threadLocalizer == null)
            {
                var localizer = new Localizer(provider);
                localizer.SetLanguageCode(languageStore.GetDefaultLanguageCode());
                threadLocalizer = localizer;
            }
            return threadLocalizer;
        }

        public void Destroy(ILocalizer localizer)
        {
            if (ReferenceEquals(threadLocalizer, localizer))
                threadLocalizer = null;
        }
    }
}
