/*
 * Backs a dialog for editing a drug sensitivity. Search feeds an autocomplete with up to 100
 * MedicineAgent base entries, filtered by name in the current language. The select handler stores
 * the chosen agent and copies only its id and localized name into the edited sensitivity.
 */
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.Bases;
using Velranex.Core.Models.User.Profile.MedicalProfileElements;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Views.Components.Profile.Dialogs;

public partial class DrugSensitivityDialog : DynamicFormDialogBase
{
    #region Public Properties

    [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

    [Parameter] public DrugSensitivity Value { get; set; }

    [Inject] private PopupService popupService { get; set; }
    [Inject] private IBaseService baseService { get; set; }
    [Inject] private ILocalizationService localization { get; set; }

    #endregion

    private async Task<IEnumerable<MedicineAgent>> Search(string value, CancellationToken token)
    {
        QueryObject queryObject = new QueryObject()
            .AddLimit(100);

        // The filter key joins "Name." with the language's two-letter code, for example "Name.en"
        // for English, and empty text skips filtering.
        if (!string.IsNullOrEmpty(value))
            queryObject.AddFilter("Name." + localization.ChoseLanguage().TwoLetterISOLanguageName, value, FilterType.Contains);

        return await baseService.GetBase<MedicineAgent>(queryObject);
    }


    private MedicineAgent selectedBaseAgent;

    private void selectBaseDisease(MedicineAgent selectedValue, DrugSensitivity tempDrugSensitivity)
    {
        selectedBaseAgent = selectedValue;
        // On null, the sensitivity keeps its earlier AgentId and Name.
        if (selectedValue != null)
        {
            tempDrugSensitivity.AgentId = selectedValue.EntryId;
            tempDrugSensitivity.Name    = localization.GetString(selectedValue.Name);
        }
    }
}
