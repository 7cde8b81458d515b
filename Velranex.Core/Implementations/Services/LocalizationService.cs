/*
 * Keeps the current language per service instance and reads texts from language model objects,
 * formatting them with SmartFormat when arguments are given. The available languages are a static
 * list shared by all instances, and its first entry, English, is the fallback. Setting a language
 * also sets the process-wide default culture for threads that have not set their own.
 * Multi-language LocalizedString values are resolved against the current language, with fallbacks.
 */
using System.Globalization;
using System.Linq.Expressions;
using SmartFormat;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Serves the texts of the registered language models; their defaults are the property
    /// names. The language is the user's preference, else the browser's, else the first available.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        /// <summary>
        /// {0} is the two-letter code, e.g. hu gives Images/flags/hu.png.
        /// </summary>
        private const string FLAG_IMAGE_PATH = "Images/flags/{0}.png";

        private static readonly List<CultureInfo> availableLanguages = new() { new CultureInfo("en"), new CultureInfo("hu") };

        private CultureInfo currentLanguage = availableLanguages[0];

        public IReadOnlyList<CultureInfo> AvailableLanguages => availableLanguages;

        public Task Initalize(CultureInfo? browserLanguage)
        {
            // Contains compares whole cultures, so a regional browser culture such as hu-HU is not
            // found here and the first language is used.
            if (browserLanguage != null && availableLanguages.Contains(browserLanguage))
                SetUserLanguage(browserLanguage);
            else
                SetUserLanguage(availableLanguages[0]);

            return Task.CompletedTask;
        }

        public CultureInfo ChoseLanguage() => currentLanguage;

        public void SetUserLanguage(CultureInfo language)
        {
            // Matching is by two-letter code, so hu-HU selects hu; a code with no match keeps the
            // current language.
            currentLanguage = availableLanguages.FirstOrDefault(x => x.TwoLetterISOLanguageName == language.TwoLetterISOLanguageName) ?? currentLanguage;
            CultureInfo.DefaultThreadCurrentCulture = currentLanguage;
            CultureInfo.DefaultThreadCurrentUICulture = currentLanguage;
        }

        public void SetUserLanguage(string language) => SetUserLanguage(new CultureInfo(language));

        public string GetLanguageFlagImagePath() => GetLanguageFlagImagePath(currentLanguage);

        public string GetLanguageFlagImagePath(CultureInfo language) => string.Format(FLAG_IMAGE_PATH, language.TwoLetterISOLanguageName);

        public string GetString<TModel>(Expression<Func<TModel, string>> selector, params object[] args) where TModel : LanguageModelBase
        {
            var text = selector.Compile()((TModel)GetModel(typeof(TModel)));
            // The expression is compiled on every call. Without arguments, or when the selected
            // text is null, the text comes back unformatted.
            return args.Length == 0 || text == null ? text : Smart.Format(text, args);
        }

        public string GetString(Func<LanguageModelBase, string> selector, Type modelType) => selector(GetModel(modelType));

        public string GetString(LocalizedString localizedString) => GetStringOrDefault(localizedString, string.Empty);

        public string GetStringOrDefault(LocalizedString? localizedString, string? defaultValue = null)
        {
            if (localizedString == null || localizedString.Count == 0)
                return defaultValue;

            // For example, with current language hu and {"hu": "", "en": "Save"}, the empty hu
            // text is skipped and the next step yields Save.
            if (localizedString.TryGetValue(currentLanguage.TwoLetterISOLanguageName, out var text) && !string.IsNullOrEmpty(text))
                return text;

            // The fallback takes the first non-empty value in the dictionary's own order.
            return localizedString.Values.FirstOrDefault(x => !string.IsNullOrEmpty(x)) ?? defaultValue;
        }

        public LocalizedString GetLocalizedString<TModel>(Expression<Func<TModel, string>> selector) where TModel : LanguageModelBase
        {
            var text = GetString(selector);
            // Every available language gets the same text, taken in the current language, e.g.
            // {en: t, hu: t}.
            return new LocalizedString(availableLanguages.ToDictionary(x => x.TwoLetterISOLanguageName, _ => text));
        }

        public string GetEnumAsString<TModel, TEnum>(TEnum value) where TModel : LanguageModelBase => GetEnumAsString(typeof(TEnum), value);

        public string GetEnumAsString<TModel>(Type enumType, object value) where TModel : LanguageModelBase => GetEnumAsString(enumType, value);

        public string GetEnumAsString(Type enumType, object value)
        {
            if (value == null)
                return string.Empty;

            // A nullable enum type is unwrapped to its enum. A value with no name, such as an
            // undefined number, falls back to its ToString text.
            var type = Nullable.GetUnderlyingType(enumType) ?? enumType;
            return Enum.GetName(type, value) ?? value.ToString();
        }

        /// <summary>
        /// Uses the current language's short date, short time, or short date-and-time pattern; any
        /// type other than Date or Time gets the last one.
        /// </summary>
        public string GetDateTimeAsString(DateTime value, DateTimeType type) => type switch
        {
            DateTimeType.Date => value.ToString("d", currentLanguage),
            DateTimeType.Time => value.ToString("t", currentLanguage),
            _ => value.ToString("g", currentLanguage)
        };

        private static LanguageModelBase GetModel(Type modelType)
        {
            // A registered instance is used when present. Otherwise a new one is created on every
            // call, which needs a public parameterless constructor.
            if (!RegisteredLanguageModels.Models.TryGetValue(modelType, out var model))
            {
                model = (LanguageModelBase)Activator.CreateInstance(modelType);
            }

            return model;
        }
    }
}
