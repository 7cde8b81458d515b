/*
 * Renders a multilingual text input: one row per language, each with a flag and a text field, all
 * bound into one LocalizedString keyed by two-letter language codes. The language list starts from
 * the keys already in Value. After the first render, a cascading LanguageSelector's selection
 * replaces it, or, without a selector, the AvailableLanguages parameter does whenever it differs
 * in content. Each list change pads Value with the listed codes and reports it through
 * ValueChanged, and each edit writes one code and reports it the same way.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Velranex.Core.Views.Components.Language;

/// <summary>
/// Pairs a culture with its flag image path; instances are rebuilt on each refresh, so identity
/// rests on both values rather than on the reference.
/// </summary>
public class LanguageData
{
    public CultureInfo CultureInfo { get; set; } = CultureInfo.InvariantCulture;
    public string LanguageFlagImagePath { get; set; } = string.Empty;

    public override string ToString() => CultureInfo == null ? string.Empty : CultureInfo.DisplayName;

    /// <summary>
    /// Equal only when both culture and flag path match; the SequenceEqual check in
    /// OnAfterRenderAsync depends on this, since it compares freshly built instances that would
    /// otherwise never be equal.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj == null)
            return false;
        return obj is LanguageData languageData
            && languageData.CultureInfo.Equals(CultureInfo)
            && languageData.LanguageFlagImagePath == LanguageFlagImagePath;
    }

    /// <summary>
    /// Hashes the same two members Equals compares, so equal entries hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return CultureInfo.GetHashCode() ^ LanguageFlagImagePath.GetHashCode();
    }
}

public class LocalizedStringInput : ComponentBase
{
    /// <summary>
    /// Languages currently shown, one row each; replaced by RefreshSelectedLanguages, and given one
    /// fallback entry in OnInitializedAsync when empty.
    /// </summary>
    private List<LanguageData> availableLanguages = new ();

    [Inject]
    private ILocalizationService localization { get; set; } = null!;

    [Parameter]
    public string Label { get; set; } = string.Empty;

    [Parameter]
    public string HelperText { get; set; } = string.Empty;

    [Parameter]
    public bool Disabled { get; set; } = false;

    [Parameter]
    public bool Immediate { get; set; }

    [Parameter]
    public Margin Margin { get; set; } = Margin.Normal;

    [Parameter]
    public Variant Variant { get; set; }

    [Parameter]
    public bool Required { get; set; } = false;

    [Parameter]
    public int Lines { get; set; }

    [Parameter]
    public string Class { get; set; } = string.Empty;

    [Parameter]
    public int FlagSize { get; set; } = 30;
    
    [CascadingParameter]
    public LanguageSelector? LanguageSelector { get; set; }

    [Parameter]
    public List<string>? AvailableLanguages { get; set; }

    [Parameter]
    public LocalizedString? Value { get; set; }

    [Parameter]
    public EventCallback<LocalizedString?> ValueChanged { get; set; }

    [Parameter]
    public EventCallback<bool> ValidityChanged { get; set; }

    [Parameter]
    public int MaxLength { get; set; } = 524288;

    /// <summary>
    /// For example {en:"Hi", de:""} fails when Required, and a null Value fails too.
    /// </summary>
    public bool IsValid()
    {
        // Return false, if this component is required and there is no value or the value is empty
        if (Required)
            return Required && Value is not null && !Value.Values.Any(string.IsNullOrEmpty);

        return true;
    }

    /// <summary>
    /// Called by LanguageSelector and OnAfterRenderAsync: swaps the shown languages, then pads
    /// Value with their codes and notifies the parent.
    /// </summary>
    internal async Task RefreshSelectedLanguages(IEnumerable<LanguageData> languages)
    {
        availableLanguages = languages.ToList();

        await LoadData(languages);
    }

    protected override async Task OnInitializedAsync()
    {
        // Keeps only keys of Value that match a two-letter name of a language the localization
        // service offers; for example keys en and fr, with en and de offered, leave only en.
        availableLanguages = Value?.Keys
            .Where(key => localization.AvailableLanguages.Select(ci => ci.TwoLetterISOLanguageName).Contains(key))
            .Select(x => new LanguageData() 
            { 
                CultureInfo = new CultureInfo(x), 
                LanguageFlagImagePath = localization.GetLanguageFlagImagePath(new CultureInfo(x)) 
            })
            .ToList() ?? new List<LanguageData>();

        // With nothing usable, falls back to the single language the service chooses, so at least
        // one field renders.
        if(!availableLanguages.Any())
            availableLanguages.Add(new LanguageData() 
            { 
                CultureInfo = localization.ChoseLanguage(), 
                LanguageFlagImagePath = localization.GetLanguageFlagImagePath(localization.ChoseLanguage()), 
            });

        // Ensures LoadData has a dictionary to pad, so the parent receives a non-null value after
        // initialization.
        Value ??= new LocalizedString();

        await LoadData(availableLanguages);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // On the first render a cascading selector takes over: this input registers with it,
        // adopts its selection and re-renders to show the new rows.
        if (firstRender && LanguageSelector is not null)
        {
            LanguageSelector.RegisterLocalizedStringInput(this);

            await RefreshSelectedLanguages(LanguageSelector.SelectedLanguages);

            StateHasChanged();
            return;
        }
        else if (AvailableLanguages is not null && LanguageSelector is null)
        {
            // Without a selector, the parameter is rechecked after every render, including the
            // first; entries are compared by value, so a refresh happens only when codes or their
            // order differ.
            List<LanguageData> newLanguages = AvailableLanguages.Select(x => new LanguageData()
                {
                    CultureInfo = new CultureInfo(x),
                    LanguageFlagImagePath = localization.GetLanguageFlagImagePath(new CultureInfo(x))
                })
                .ToList();

            // Refresh languages when they don't match
            if (!availableLanguages.SequenceEqual(newLanguages))
            {
                await RefreshSelectedLanguages(newLanguages);
            }
        }
    }

    /// <summary>
    /// Does nothing when Value is null; otherwise hands the two-letter codes to
    /// UpdateLocalizedString and reports Value through ValueChanged unconditionally.
    /// </summary>
    private async Task LoadData(IEnumerable<LanguageData> languages)
    {
        if (Value is null)
            return;

        // Collect all languages to query in the value
        List<string> allLanguages = languages
            .Select(x => x.CultureInfo.TwoLetterISOLanguageName)
            .ToList();

        // Add all languages to the Value
        Value.UpdateLocalizedString(allLanguages);

        // Notify the parent about the updated value
        await ValueChanged.InvokeAsync(Value);
    }

    /// <summary>
    /// Text for one language code, or empty when Value is null or lacks that code, so new rows
    /// start blank.
    /// </summary>
    private string GetLanguageValue(string languageCode)
    {
        if (Value is null)
            return string.Empty;

        if (Value.TryGetValue(languageCode, out var value))
            return value;

        return string.Empty;
    }

    /// <summary>
    /// A null Value is rebuilt with an empty entry per shown language before the edit is stored,
    /// and becomes null again once every entry is empty; for example with en and de shown, typing
    /// Hi in de yields {en:"", de:"Hi"}, and clearing it yields null, which IsValid treats as
    /// missing.
    /// </summary>
    private async Task ChangedValue(string value, string lang)
    {
        // Populate the values with empty values
        Value ??= new LocalizedString(availableLanguages.ToDictionary(x => x.CultureInfo.TwoLetterISOLanguageName, x => string.Empty));

        if (Value.ContainsKey(lang))
            Value[lang] = value;
        else
            Value.Add(lang, value);

        if (Value.Values.All(x => string.IsNullOrEmpty(x)))
            Value = null;

        await ValueChanged.InvokeAsync(Value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (availableLanguages.Any())
        {
            foreach (var lang in availableLanguages)
            {
                // Each language gets a centred row holding its flag image and its text field.
                __builder.OpenComponent<MudStack>(0);
                __builder.AddAttribute(1, "Row", true);
                __builder.AddAttribute(2, "Class", "my-2");
                __builder.AddAttribute(3, "Spacing", 2);
                __builder.AddAttribute(4, "AlignItems", (AlignItems?)AlignItems.Center);
                __builder.AddAttribute(5, "Justify", (Justify?)Justify.Center);
                __builder.AddAttribute(6, "ChildContent", (RenderFragment)(stackBuilder =>
                {
                    stackBuilder.OpenComponent<MudImage>(7);
                    stackBuilder.AddAttribute(8, "Src", lang.LanguageFlagImagePath);
                    stackBuilder.AddAttribute(9, "Width", (int?)FlagSize);
                    stackBuilder.AddAttribute(10, "Height", (int?)FlagSize);
                    stackBuilder.AddAttribute(11, "Elevation", 0);
                    stackBuilder.AddAttribute(12, "ObjectFit", ObjectFit.Fill);
                    stackBuilder.CloseComponent();

                    stackBuilder.OpenComponent<MudTextField<string>>(14);
                    stackBuilder.AddAttribute(15, "Value", GetLanguageValue(lang.CultureInfo.TwoLetterISOLanguageName));
                    // The lambda captures this iteration's lang, so each field writes only to its
                    // own language code.
                    stackBuilder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<string>(this, x => ChangedValue(x, lang.CultureInfo.TwoLetterISOLanguageName)));
                    stackBuilder.AddAttribute(17, "Label", Label);
                    stackBuilder.AddAttribute(18, "Required", Required);
                    stackBuilder.AddAttribute(19, "MaxLength", MaxLength);
                    stackBuilder.AddAttribute(20, "HelperText", HelperText);
                    stackBuilder.AddAttribute(21, "Immediate", Immediate);
                    stackBuilder.AddAttribute(22, "Disabled", Disabled);
                    stackBuilder.AddAttribute(23, "RequiredError", localization.GetString<CoreLanguageModel>(x => x.General.MustBeFilled));
                    stackBuilder.AddAttribute(24, "Margin", Margin);
                    stackBuilder.AddAttribute(25, "Variant", Variant);
                    stackBuilder.AddAttribute(26, "Lines", Lines);
                    stackBuilder.AddAttribute(27, "Class", Class);
                    stackBuilder.CloseComponent();
                }));
                __builder.CloseComponent();
            }
        }
    }
}
