/*
 * Authorized page listing Excel import results. The code-behind only injects navigation and
 * localization and points the UI settings at the result-list section.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Layouts;
using Velranex.DataExchange.Interfaces.Services;
using Velranex.DataExchange.Models.ExcelImportResult;
using Velranex.DataExchange.Models.Languages;
using Velranex.DataExchange.Models.UI;
using Velranex.DataExchange.Views.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Velranex.DataExchange.Views.Pages;

[Route("/data_exchange_result")]
[Authorize]
[Layout(typeof(AuthorizedLayout))]
public partial class ImportResults : UiElement
{
    [Inject] private NavigationManager navigationManager { get; set; } = null!;
    [Inject] private ILocalizationService localization { get; set; } = null!;
    public override Func<IReadOnlyDictionary<string, Core.Models.UI.UiSettingsModel>, object?>? UiSettingsSelector
    {
        // Selects the ExcelImportResultList section of the data-exchange UI settings, or null when
        // that model is missing.
        get { return CreateUiSettingsSelector<DataExchangeUiSettingsModel>(x => x?.ExcelImportResultList); }
    }
}
