/*
 * Backs a dialog for editing a disease diagnosis. Search feeds an autocomplete with up to 100
 * Disease base entries, filtered by name in the current language when text is typed.
 * selectBaseDisease remembers the picked entry and copies its id, localized name and ICD code into
 * the diagnosis being edited.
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

public partial class DiseaseDiagnosisDialog : DynamicFormDialogBase
{
    #region Public Properties

    [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

    [Parameter] public DiseaseDiagnosis Value { get; set; }

    [Inject] private PopupService popupService { get; set; }
    [Inject] private IBaseService baseService { get; set; }
    [Inject] private ILocalizationService localization { get; set; }

    #endregion

    private async Task<IEnumerable<Disease>> Search(string value, CancellationToken token)
    {
        QueryObject queryObject = new QueryObject()
            .AddLimit(100);

        // Null or empty search text adds no filter, so the first 100 entries come back unfiltered.
        if (!string.IsNullOrEmpty(value))
            queryObject.AddFilter("Name." + localization.ChoseLanguage().TwoLetterISOLanguageName, value, FilterType.Contains);

        return await baseService.GetBase<Disease>(queryObject);
    }


    private Disease selectedBaseDisease;

    private void selectBaseDisease(Disease selectedValue, DiseaseDiagnosis tempDisease)
    {
        selectedBaseDisease = selectedValue;
        // A null selection, such as a cleared field, only resets selectedBaseDisease, and the
        // diagnosis keeps its previously copied id, name and code.
        if (selectedValue != null)
        {
            tempDisease.DiseaseId = selectedValue.EntryId;
            tempDisease.Name      = localization.GetString(selectedValue.Name);
            tempDisease.IcdCode   = selectedValue.IcdCode;
        }
    }
}
