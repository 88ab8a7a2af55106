using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace CALVILIO.POS.Common.Localization
{
    /// <summary>The key of a localized text (see the Res classes); the text comes from Localize.</summary>
    public sealed class LocalizableString
    {
        public LocalizableString(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }

        public override string ToString()
        {
            return Key;
        }
    }

    public interface ILocalizer
    {
        string LanguageCode { get; }

        void SetLanguageCode(string languageCode);

        string Text(LocalizableString key, params object[] args);

        string Text(string languageCode, LocalizableString key, params object[] args);
    }

    public interface ILanguageProvider
    {
        /// <summary>The default language first, then the others.</summary>
        IEnumerable<string> GetAvailableLanguageCodes();

        /// <summary>The key's text in that language, or null when the language or the key is unknown.</summary>
        string GetText(string languageCode, string key);
    }

    public interface IDefaultApplicationLanguageStore
    {
        string GetDefaultLanguageCode();

        void SetDefaultLanguageCode(string languageCode);
    }

    /// <summary>Converts between a language code ("es") and the language's own name ("Español").</summary>
    public interface ILanguageNameConverter
    {
        string GetName(string languageCode);

        string GetCode(string languageName);
    }

    /// <summary>
    /// The texts of the program. Text(key, args) uses the configured localizer's language;
    /// Text(languageCode, key, args) a given one. A key missing in a language falls back to the default
    /// language's text, then to the key itself. The arguments fill the text's {0}, {1}...; without
    /// arguments the text is returned as it is, placeholders included.
    /// </summary>
    public static class Localize
    {
        private static Func<ILocalizer> localizerStore = CreateDefaultStore();

        /// <summary>Gives the localizer that Text uses at each call (the per-thread one, for instance).</summary>
        public static Func<ILocalizer> LocalizerStore
        {
            get { return localizerStore; }
        }

        public static string CurrentLanguageCode
        {
            get { return localizerStore().LanguageCode; }
        }

        public static void Configure(Func<ILocalizer> store)
        {
            if (store == null)
                throw new ArgumentNullException("store");
            localizerStore = store;
        }

        /// <summary>Back to one process-wide localizer in the default language.</summary>
        public static void ResetToDefaultConfiguration()
        {
            localizerStore = CreateDefaultStore();
        }

        public static string Text(LocalizableString key, params object[] args)
        {
            return localizerStore().Text(key, args);
        }

        public static string Text(string languageCode, LocalizableString key, params object[] args)
        {
            return localizerStore().Text(languageCode, key, args);
        }

        private static Func<ILocalizer> CreateDefaultStore()
        {
            var localizer = new global::System.Lazy<ILocalizer>(() => new Impl.Localizer(new Impl.LanguageProvider(new Impl.LocalizationParser())));
            return () => localizer.Value;
        }
    }

    /// <summary>
    /// A description given by a text key: Description is the key's text in the current language, so
    /// GetDescription() of an enum value so marked is localized.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        public LocalizableDescriptionAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }

        public override string Description
        {
            get { return Localize.Text(new LocalizableString(Key)); }
        }
    }

    public static class LocalizedEnumExtensions
    {
        /// <summary>
        /// The value's description in the given language: its LocalizableDescription key's text, else
        /// its Description, else its name.
        /// </summary>
        public static string GetDescription(this global::System.Enum value, string languageCode)
        {
            var name = value.ToString();
            var field = value.GetType().GetField(name);
            if (field == null)
                return name;
            var localizable = field.GetCustomAttributes(typeof(LocalizableDescriptionAttribute), false).Cast<LocalizableDescriptionAttribute>().FirstOrDefault();
            if (localizable != null)
                return Localize.Text(languageCode, new LocalizableString(localizable.Key));
            var description = field.GetCustomAttributes(typeof(DescriptionAttribute), false).Cast<DescriptionAttribute>().FirstOrDefault();
            return description == null ? name : description.Description;
        }
    }
}
