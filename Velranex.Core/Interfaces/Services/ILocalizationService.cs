/*
 * Declares the localization surface: the available languages, choosing and setting the user's
 * language and its flag image, looking up texts in LanguageModelBase models by typed expression,
 * by run-time type or by LocalizedString, and formatting enums and dates.
 */
using System.Globalization;
using System.Linq.Expressions;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Texts of the registered language models, localized strings and the user's language.
    /// </summary>
    public interface ILocalizationService
    {
        IReadOnlyList<CultureInfo> AvailableLanguages { get; }

        /// <summary>
        /// Takes the browser's language, which may be null.
        /// </summary>
        Task Initalize(CultureInfo? browserLanguage);

        CultureInfo ChoseLanguage();

        void SetUserLanguage(CultureInfo language);

        void SetUserLanguage(string language);

        string GetLanguageFlagImagePath();

        string GetLanguageFlagImagePath(CultureInfo language);

        string GetString<TModel>(Expression<Func<TModel, string>> selector, params object[] args) where TModel : LanguageModelBase;

        string GetString(Func<LanguageModelBase, string> selector, Type modelType);

        string GetString(LocalizedString localizedString);

        /// <summary>
        /// Unlike GetString(LocalizedString), this accepts null and takes a fallback value.
        /// </summary>
        string GetStringOrDefault(LocalizedString? localizedString, string? defaultValue = null);

        /// <summary>
        /// Returns a LocalizedString instead of text, which GetString(LocalizedString) can turn
        /// into text later.
        /// </summary>
        LocalizedString GetLocalizedString<TModel>(Expression<Func<TModel, string>> selector) where TModel : LanguageModelBase;

        string GetEnumAsString<TModel, TEnum>(TEnum value) where TModel : LanguageModelBase;

        string GetEnumAsString<TModel>(Type enumType, object value) where TModel : LanguageModelBase;

        /// <summary>
        /// Variant without a language model type parameter.
        /// </summary>
        string GetEnumAsString(Type enumType, object value);

        string GetDateTimeAsString(DateTime value, DateTimeType type);
    }
}
