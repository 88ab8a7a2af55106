/*
 * Loads and applies the program's translated texts. LanguageProvider finds the language files
 * embedded in the assembly, parses each on first use with LocalizationParser, and caches the
 * result per code under a lock. Localizer looks up a key in its current language, then Spanish,
 * then uses the key itself, and formats the arguments. DefaultApplicationLanguageStore keeps the
 * installation's code in a file beside the program, and LanguageNameConverter maps codes to
 * display names and back through each language's own LANGUAGE_NAME text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CALVILIO.Common.System;

namespace CALVILIO.POS.Common.Localization.Impl
{
    /// <summary>
    /// Reads a language file: one "KEY=text" a line; blank lines and lines starting with '#' are
    /// skipped; "\n" in a text stands for a line break.
    /// </summary>
    public class LocalizationParser
    {
        public IDictionary<string, string> Parse(TextReader reader)
        {
            // Ordinal keys: "KEY" and "key" are distinct, and a repeated key overwrites the
            // earlier one, so the last line wins.
            var texts = new Dictionary<string, string>(StringComparer.Ordinal);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    continue;
                // Only the first '=' splits, so "A=b=c" gives key "A" and text "b=c". A line with
                // no '=' (index -1) or starting with '=' (index 0) has no key and throws, stopping
                // the whole file.
                int separator = line.IndexOf('=');
                if (separator <= 0)
                    throw new FormatException("Línea de localización sin clave: " + line);
                // The key is trimmed but the text is not, so spaces after '=' stay in the text.
                texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", Environment.NewLine);
            }
            return texts;
        }
    }

    /// <summary>
    /// The languages whose text files are embedded in this assembly
    /// (CALVILIO.POS.Common.Localization.Texts.&lt;code&gt;.txt). Spanish is the default language.
    /// </summary>
    public class LanguageProvider : ILanguageProvider
    {
        public const string DEFAULT_LANGUAGE_CODE = "es";
        private const string RESOURCE_PREFIX = "CALVILIO.POS.Common.Localization.Texts.";
        private const string RESOURCE_SUFFIX = ".txt";

        private readonly LocalizationParser parser;
        /// <summary>
        /// Codes compare case-insensitively, so "ES" and "es" share one cache entry, and the
        /// resource name is always built lowercase.
        /// </summary>
        private readonly Dictionary<string, IDictionary<string, string>> languages = new Dictionary<string, IDictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public LanguageProvider(LocalizationParser parser)
        {
            this.parser = parser;
        }

        public IEnumerable<string> GetAvailableLanguageCodes()
        {
            // A resource named "CALVILIO.POS.Common.Localization.Texts.en.txt" yields "en";
            // Spanish sorts first, the rest in ordinal order.
            return typeof(LanguageProvider).Assembly.GetManifestResourceNames()
                .Where(x => x.StartsWith(RESOURCE_PREFIX) && x.EndsWith(RESOURCE_SUFFIX))
                .Select(x => x.Substring(RESOURCE_PREFIX.Length, x.Length - RESOURCE_PREFIX.Length - RESOURCE_SUFFIX.Length))
                .OrderBy(x => x == DEFAULT_LANGUAGE_CODE ? 0 : 1).ThenBy(x => x, StringComparer.Ordinal)
                .ToArray();
        }

        public string GetText(string languageCode, string key)
        {
            string text;
            var texts = GetTexts(languageCode);
            // Null when the language has no file or the key is absent; Localizer and
            // LanguageNameConverter supply their own fallbacks.
            return texts != null && texts.TryGetValue(key, out text) ? text : null;
        }

        private IDictionary<string, string> GetTexts(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode))
                return null;
            // LocalizerFactory gives each thread its own Localizer but all share one provider, so
            // the cache is read and filled under this lock.
            lock (languages)
            {
                IDictionary<string, string> texts;
                if (!languages.TryGetValue(languageCode, out texts))
                {
                    using (var stream = typeof(LanguageProvider).Assembly.GetManifestResourceStream(RESOURCE_PREFIX + languageCode.ToLowerInvariant() + RESOURCE_SUFFIX))
                    {
                        // A code without a resource caches null, so later lookups for it skip the
                        // assembly.
                        texts = stream == null ? null : parser.Parse(new StreamReader(stream, Encoding.UTF8));
                    }
                    languages[languageCode] = texts;
                }
                return texts;
            }
        }
    }

    public class Localizer : ILocalizer
    {
        /// <summary>
        /// Matches format items such as {0}, {1,10} or {2:N2}; group 1 is the argument index.
        /// </summary>
        private static readonly Regex PLACEHOLDER = new Regex(@"\{(\d+)(,[^}]*)?(:[^}]*)?\}");
        private readonly ILanguageProvider provider;

        public Localizer(ILanguageProvider provider)
        {
            this.provider = provider;
            LanguageCode = LanguageProvider.DEFAULT_LANGUAGE_CODE;
        }

        public string LanguageCode { get; private set; }

        /// <summary>An empty code keeps the default language.</summary>
        public void SetLanguageCode(string languageCode)
        {
            LanguageCode = string.IsNullOrEmpty(languageCode) ? LanguageProvider.DEFAULT_LANGUAGE_CODE : languageCode;
        }

        public string Text(LocalizableString key, params object[] args)
        {
            return Text(LanguageCode, key, args);
        }

        public string Text(string languageCode, LocalizableString key, params object[] args)
        {
            // Falls back first to the Spanish text, then to the key itself, so a missing
            // translation shows the key rather than null.
            var text = provider.GetText(languageCode, key.Key)
                ?? provider.GetText(LanguageProvider.DEFAULT_LANGUAGE_CODE, key.Key)
                ?? key.Key;
            if (args == null || args.Length == 0)
                return text;
            // A text may name more values than a caller passes; the missing ones are left empty.
            int needed = PLACEHOLDER.Matches(text).Cast<Match>().Select(m => int.Parse(m.Groups[1].Value) + 1).DefaultIfEmpty(0).Max();
            // Text "{0} of {2}" with args ["a"] gives needed = 3, so args becomes ["a", "", ""].
            if (needed > args.Length)
                args = args.Concat(Enumerable.Repeat((object)string.Empty, needed - args.Length)).ToArray();
            // A text with malformed braces still makes string.Format throw FormatException.
            return string.Format(CultureInfo.CurrentCulture, text, args);
        }
    }

    /// <summary>
    /// The language the installation uses by default, kept in "language.txt" beside the program;
    /// Spanish when the file is missing or empty.
    /// </summary>
    public class DefaultApplicationLanguageStore : IDefaultApplicationLanguageStore
    {
        public const string FILE_NAME = "language.txt";
        private readonly IFileSystem fileSystem;

        public DefaultApplicationLanguageStore(IFileSystem fileSystem)
        {
            this.fileSystem = fileSystem;
        }

        private static string FilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FILE_NAME); }
        }

        public string GetDefaultLanguageCode()
        {
            // Whitespace is trimmed, so a blank file also falls back to Spanish; the code is not
            // checked against the available languages.
            var code = fileSystem.ExistsFile(FilePath) ? fileSystem.ReadAllText(FilePath).Trim() : null;
            return string.IsNullOrEmpty(code) ? LanguageProvider.DEFAULT_LANGUAGE_CODE : code;
        }

        public void SetDefaultLanguageCode(string languageCode)
        {
            // The code is written as given; a null or empty code reads back as Spanish.
            fileSystem.WriteAllText(FilePath, languageCode);
        }
    }

    /// <summary>Each language's name is its own text LANGUAGE_NAME.</summary>
    public class LanguageNameConverter : ILanguageNameConverter
    {
        private static readonly LocalizableString LANGUAGE_NAME = new LocalizableString("LANGUAGE_NAME");
        private readonly ILanguageProvider provider;

        public LanguageNameConverter(ILanguageProvider provider)
        {
            this.provider = provider;
        }

        public string GetName(string languageCode)
        {
            // A language with no file or no LANGUAGE_NAME text shows its code instead.
            return provider.GetText(languageCode, LANGUAGE_NAME.Key) ?? languageCode;
        }

        public string GetCode(string languageName)
        {
            // Parses (or takes from cache) each available language and returns the first code
            // whose name matches exactly; null when none does.
            return provider.GetAvailableLanguageCodes().FirstOrDefault(x => GetName(x) == languageName);
        }
    }
}
