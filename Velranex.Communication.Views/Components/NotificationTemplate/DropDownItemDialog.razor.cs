/*
 * Dialog for creating or editing one drop-down entry whose value is a LocalizedString. On
 * initialization it copies the incoming item into a working pair and builds the language set:
 * every available language on create, or the cultures already present in the item's value on edit.
 * OnValueChanged rebuilds the working pair from the stored key and the new value. Confirm returns
 * that pair as the OK result, and Cancel closes the dialog as cancelled.
 */
namespace Velranex.Communication.Views.Components.NotificationTemplate;

using Velranex.Core.Models.General;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Components.Language;
using Microsoft.AspNetCore.Components;
using MudBlazor;

public partial class DropDownItemDialog
{
    #region PROPERTIES
    /// <summary>
    /// Mud Blazor dialog
    /// </summary>
    [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

    /// <summary>
    /// Type of crud operation
    /// </summary>
    [Parameter] public OperationType OperationType { get; set; } = default!;

    /// <summary>
    /// Drop down value
    /// </summary>
    [Parameter] public KeyValuePair<object, LocalizedString>? DropDownItem { get; set; } = default!;

    private bool isLoading;
    private LanguageSelector languageSelector;
    /// <summary>
    /// Key of the edited item as a string; it is set only on edit, so on create every pair rebuilt
    /// in OnValueChanged has this empty key.
    /// </summary>
    private string key = string.Empty;
    private KeyValuePair<object, LocalizedString>? data = new();
    public HashSet<LanguageData> SelectedLanguages { get; set; } = new HashSet<LanguageData>();
    #endregion 

    #region FORM METHODS
    protected override void OnInitialized()
    {
        if (OperationType == OperationType.Create)
        {
            data = DropDownItem.Clone();

            SelectedLanguages = localization.AvailableLanguages.Select(x =>
                new LanguageData
                {
                    CultureInfo = x,
                    LanguageFlagImagePath = localization.GetLanguageFlagImagePath(x)
                }).ToHashSet();
        }
        if (OperationType == OperationType.Edit)
        {
            if (DropDownItem != null)
            {
                data = DropDownItem.Clone();
                key = data.Value.Key.ToString();

                // Each key of the item's LocalizedString is parsed as a culture name; a name that
                // is not a valid culture makes the CultureInfo constructor throw.
                SelectedLanguages = DropDownItem.Value.Value.Select(x =>
                new LanguageData
                {
                    CultureInfo = new System.Globalization.CultureInfo(x.Key),
                    LanguageFlagImagePath = localization.GetLanguageFlagImagePath(new System.Globalization.CultureInfo(x.Key))
                }).ToHashSet();
            }
        }

        // Escape, a backdrop click and a header close button cannot dismiss the dialog.
        DialogOptions options = new()
        {
            CloseOnEscapeKey = false,
            MaxWidth = MaxWidth.Small,
            BackdropClick = false,
            Position = DialogPosition.Center,
            CloseButton = false
        };

        MudDialog?.SetOptions(options);
    }

    private void Cancel()
    {
        MudDialog?.Cancel();
    }

    private void Confirm() 
    {
        // Writes the working pair back to the parameter, so the parameter matches the returned
        // result.
        DropDownItem = data;
        MudDialog?.Close(DialogResult.Ok(DropDownItem));
    }

    private void OnValueChanged(LocalizedString valuePairs) 
    {
        // With no working pair, the change is dropped and Confirm returns the unchanged data.
        if (data == null)
        {
            return;
        }
        data = new KeyValuePair<object, LocalizedString>(key, valuePairs);
    }
    #endregion
}
