/*
 * These tests cover Localizer texts and the static Localize facade over it, LanguageProvider's
 * texts for each language, and LocalizerFactory, which keeps one localizer per thread. The class
 * is in the "Localize" collection, so its tests run one at a time and not alongside any other
 * class in that collection. This matters because Localize.Configure changes static state.
 */
using System.Linq;
using System.Threading;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Impl;
using CALVILIO.POS.Common.Localization.Res;
using Keys = CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Infrastructure.Localization;
using Xunit;

namespace CALVILIO.POS.Common.Tests
{
    [Collection("Localize")]
    public class LocalizeTests
    {
        /// <summary>
        /// Each call builds a new localizer over a new provider, so language changes never leak
        /// between tests.
        /// </summary>
        private static Localizer NewLocalizer(string languageCode)
        {
            var localizer = new Localizer(new LanguageProvider(new LocalizationParser()));
            localizer.SetLanguageCode(languageCode);
            return localizer;
        }

        [Fact]
        public void Texts_follow_the_configured_localizer_language_or_the_one_given()
        {
            var english = NewLocalizer("en");
            // Localize uses this factory until it is reset. The finally block restores the default
            // even when an assertion fails, so later tests see the default configuration.
            Localize.Configure(() => english);
            try
            {
                Assert.Equal("en", Localize.CurrentLanguageCode);
                Assert.Equal("Warning", Localize.Text(Keys.Common.WARNING));
                // A language code passed explicitly overrides the configured localizer's language.
                Assert.Equal("Aviso", Localize.Text("es", Keys.Common.WARNING));
            }
            finally
            {
                Localize.ResetToDefaultConfiguration();
            }
            // After the reset, the default configuration answers in "es".
            Assert.Equal("es", Localize.CurrentLanguageCode);
            Assert.Equal("Aviso", Localize.Text(Keys.Common.WARNING));
        }

        [Fact]
        public void Arguments_fill_the_placeholders_and_a_text_without_arguments_keeps_them()
        {
            var english = NewLocalizer("en");
            // With no arguments, the placeholder is returned unformatted; with 7, it is filled.
            Assert.Equal("Id: {0}", english.Text(Msg.MSG_ID));
            Assert.Equal("Id: 7", english.Text(Msg.MSG_ID, 7));
            // A caller passing fewer values than the text names leaves the others empty.
            Assert.Equal("Appointment saved: 3, ", english.Text(Msg.MSG_APPOINTMENT_SAVED, 3));
        }

        [Fact]
        public void A_missing_text_falls_back_to_the_default_language_then_to_the_key()
        {
            var french = NewLocalizer("fr");
            // "fr" has no texts, so the key falls back to the default language's text, "Aviso".
            Assert.Equal("Aviso", french.Text(Keys.Common.WARNING));
            // A key with no text in any language comes back as the key itself.
            Assert.Equal("NO_SUCH_KEY", french.Text(new LocalizableString("NO_SUCH_KEY")));
        }

        [Fact]
        public void Every_language_offered_has_a_text_for_every_key()
        {
            var provider = new LanguageProvider(new LocalizationParser());
            // Every public field of these resource classes is read as a static LocalizableString,
            // and together they give the full key list.
            var keys = new[] { typeof(Msg), typeof(Const), typeof(Doc), typeof(Cfg), typeof(Menu), typeof(Keys.Common) }
                .SelectMany(t => t.GetFields()).Select(f => ((LocalizableString)f.GetValue(null)).Key).ToArray();
            // Exactly two languages are offered, in the order "es" then "en".
            Assert.Equal(new[] { "es", "en" }, provider.GetAvailableLanguageCodes().ToArray());
            foreach (var code in provider.GetAvailableLanguageCodes())
                Assert.DoesNotContain(keys, k => provider.GetText(code, k) == null);
        }

        [Fact]
        public void Each_thread_has_its_own_localizer_until_it_is_destroyed()
        {
            // The fixed store gives "es" as the default language of every new localizer.
            var factory = new LocalizerFactory(new LanguageProvider(new LocalizationParser()), new FixedLanguageStore("es"));
            var mine = factory.GetCurrentThreadLocalizer();
            mine.SetLanguageCode("en");
            // The same thread gets the same instance back, with its language change kept.
            Assert.Same(mine, factory.GetCurrentThreadLocalizer());

            string otherThreadLanguage = null;
            var thread = new Thread(() => otherThreadLanguage = factory.GetCurrentThreadLocalizer().LanguageCode);
            thread.Start();
            thread.Join();
            // The other thread gets its own localizer, which starts at the store's "es" and is
            // untouched by this thread's "en".
            Assert.Equal("es", otherThreadLanguage);

            factory.Destroy(mine);
            // After Destroy, this thread gets a fresh localizer, which starts again at the default
            // "es".
            Assert.Equal("es", factory.GetCurrentThreadLocalizer().LanguageCode);
        }

        /// <summary>
        /// An in-memory default-language store; SetDefaultLanguageCode simply replaces the code.
        /// </summary>
        private class FixedLanguageStore : IDefaultApplicationLanguageStore
        {
            private string code;

            public FixedLanguageStore(string code)
            {
                this.code = code;
            }

            public string GetDefaultLanguageCode()
            {
                return code;
            }

            public void SetDefaultLanguageCode(string languageCode)
            {
                code = languageCode;
            }
        }
    }
}
