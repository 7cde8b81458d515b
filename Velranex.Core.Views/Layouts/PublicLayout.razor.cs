/*
 * Code-behind for the public layout that tracks the displayed language. On initialization it takes
 * the culture and flag image from the localization service; when the user picks a language, it
 * stores that choice, hands the culture to the service and raises LanguageChanged through the
 * cascaded EventManager.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.EventManager;
using Velranex.Core.Views.Components.Language;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Core.Views.Layouts;

// InheritsLayoutComponentBase
public partial class PublicLayout
{
    [CascadingParameter]
    private EventManager EventManager { get; set; }

    protected override void OnInitialized()
    {
        CurrentLanguage = new()
        {
            CultureInfo = localization.ChoseLanguage(),
            LanguageFlagImagePath = localization.GetLanguageFlagImagePath()
        };
    }

    private async Task SelectedLanguageChanged(LanguageData ld)
    {
        CurrentLanguage = ld;
        localization.SetUserLanguage(ld.CultureInfo);
        // Raised only after SetUserLanguage, so handlers that read the service already see the new
        // culture; it throws if no EventManager is cascaded.
        await EventManager.RaiseEvent(EventType.LanguageChanged);
    }

    #region "Dependency Injection"

    // -------------------------------------------------------------------------------------------- localization service reference //
    [Inject]
    private ILocalizationService localization { get; set; }
    #endregion

    private LanguageData CurrentLanguage = new();

    public static List<Type> PublicMenuItems { get; } = new();
}
