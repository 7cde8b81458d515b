/*
 * Code-behind for a MudBlazor-based language picker that offers every culture the localization
 * service lists. It exposes the choice either as one Value with ValueChanged or as a
 * SelectedLanguages set with SelectedLanguagesChanged. LocalizedStringInput components registered
 * here are sent each non-empty set selection before the parent is notified.
 */
using Microsoft.AspNetCore.Components;
using Velranex.Core.Interfaces.Services;
using MudBlazor;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.Helper;

namespace Velranex.Core.Views.Components.Language;

public partial class LanguageSelector
{
    [Inject]
    private ILocalizationService localization { get; set; } = default!;

    [Parameter]
    public Margin Margin { get; set; } = Margin.Normal;

    [Parameter]
    public bool MultiSelection { get; set; }

    [Parameter]
    public string Label { get; set; } = string.Empty;

    [Parameter]
    public string PopoverClass { get; set; } = string.Empty;

    [Parameter]
    public string Class { get; set; } = string.Empty;

    [Parameter]
    public LanguageData Value { get; set; } = new();

    [Parameter]
    public EventCallback<LanguageData> ValueChanged { get; set; }

    [Parameter]
    public HashSet<LanguageData> SelectedLanguages { get; set; } = new();

    [Parameter]
    public EventCallback<HashSet<LanguageData>> SelectedLanguagesChanged { get; set; }

    [Parameter]
    public bool ReadOnly { get; set; }

    private List<LanguageData> supportedLanguages = new();
    private List<LocalizedStringInput> registeredLocalizedStringInputs = new();

    internal void RegisterLocalizedStringInput(LocalizedStringInput input)
    {
        // The same input is kept once however often it registers.
        if (!registeredLocalizedStringInputs.Contains(input))
            registeredLocalizedStringInputs.Add(input);
    }

    protected override void OnInitialized()
    {
        // Each CultureInfo becomes one LanguageData, with its flag path looked up once here.
        supportedLanguages.AddRange(localization.AvailableLanguages
            .Select(ci => new LanguageData() {
                CultureInfo = ci,
                LanguageFlagImagePath = localization.GetLanguageFlagImagePath(ci)
            }));
    }

    private async Task OnValueChanged(LanguageData data)
    {
        // Stored locally first so the choice holds even when the parent does not bind
        // ValueChanged.
        Value = data;
        await ValueChanged.InvokeAsync(data);
    }
    
    private async Task OnSelectedLanguagesChanged(IEnumerable<LanguageData> selectedLanguageData)
    {
        // An empty selection is ignored: SelectedLanguages keeps its old contents and no event
        // fires.
        if (selectedLanguageData.Any())
        {
            SelectedLanguages = new HashSet<LanguageData>(selectedLanguageData);
            // ForEach takes an Action, so these async lambdas are not awaited, and refreshes may
            // still be running when SelectedLanguagesChanged is invoked.
            registeredLocalizedStringInputs.ForEach(async si => await si.RefreshSelectedLanguages(selectedLanguageData));

            await SelectedLanguagesChanged.InvokeAsync(SelectedLanguages);
        }
    }

    private string GetMultiSelectionText(List<string> selectedValues)
    {
        // Each selected value is a key into the localized CultureNames table; two values give the
        // two names joined by ", ".
        return string.Join(", ", selectedValues.Select(value
            => localization.GetString<CoreLanguageModel>(x => x.LanguageSelector.Language.CultureNames[value])).ToArray());
    }
}
