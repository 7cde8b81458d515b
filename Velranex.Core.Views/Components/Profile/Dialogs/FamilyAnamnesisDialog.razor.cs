using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Bases;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User.Profile.MedicalProfileElements;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Core.Views.Components.Profile.Dialogs;

/// <summary>
///     FamilyAnamnesisDialog class for creating, managing, and displaying 
///     the dialog used for family anamnesis within the application.
/// </summary>
public partial class FamilyAnamnesisDialog : DynamicFormDialogBase
{
    #region Private properties and fields

    /// <summary>
    ///     Disease which is selected in the disease component.
    /// </summary>
    private Disease? selectedBaseDisease = null!;

    #endregion

    #region Injected services

    /// <summary>
    /// This injected service is not used anywhere in this class or its markup.
    /// </summary>
    [Inject] private PopupService popupService { get; set; } = null!;

    /// <summary>
    /// The autocomplete search uses this service to fetch Disease entries, at most 100 per query.
    /// </summary>
    [Inject] private IBaseService baseService { get; set; } = null!;

    /// <summary>
    /// Supplies the UI language for the search filter and the localized disease names and field
    /// labels.
    /// </summary>
    [Inject] private ILocalizationService localization { get; set; } = null!;

    #endregion

    #region Cascading parameters

    /// <summary>
    ///     Instance of the MudDialog which hosts this dialog.
    /// </summary>
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; } = null!;

    #endregion

    #region Value rendering

    /// <summary>
    ///     The family anamnesis which is edited or displayed in the dialog.
    /// </summary>
    [Parameter]
    public FamilyAnamnesis Value { get; set; } = null!;

    #endregion

    #region Private methods

    /// <summary>
    ///     Asynchronous method for getting bases filtered by the input value
    /// </summary>
    /// <param name="value">Search input</param>
    private async Task<IEnumerable<Disease>> Search(string value, CancellationToken token)
    {
        // Create query object
        var queryObject = new QueryObject().AddLimit(100);

        // If input value is not empty, add the filter to the query object
        if (!string.IsNullOrEmpty(value))
        {
            // The filter key is built from the current UI language's two-letter code, so the
            // search only matches disease names in that language. An empty search keeps just the
            // 100-row limit and returns the first entries unfiltered.
            queryObject.AddFilter(
                $"Name.{localization.ChoseLanguage().TwoLetterISOLanguageName}",
                value, FilterType.Contains);
        }

        // Get bases which are meet the filter parameters
        return await baseService.GetBase<Disease>(queryObject);
    }

    /// <summary>
    ///     Method for selecting a base disease
    /// </summary>
    /// <param name="selectedValue">Selected disease from component</param>
    private void selectBaseDisease(Disease? selectedValue, FamilyAnamnesis tempFamilyAnamnesis)
    {
        // Set the variable
        selectedBaseDisease = selectedValue;

        // If selected value is not null set the anamnesis values
        if (selectedValue != null)
        {
            // Assing the disease to the anamnesis
            tempFamilyAnamnesis.DiseaseId = selectedValue.EntryId;

            // Assign Name and IcdCode
            tempFamilyAnamnesis.Name = localization.GetString(selectedValue.Name);
            // Name and IcdCode are copied from the disease once, at the moment it is picked. Later
            // edits in the text fields change only the anamnesis, and clearing the selection to
            // null leaves the earlier DiseaseId, Name and IcdCode in place.
            tempFamilyAnamnesis.IcdCode = selectedValue.IcdCode;
        }
    }

    #endregion
}
