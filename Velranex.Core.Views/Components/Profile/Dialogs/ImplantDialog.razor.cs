using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.User.Profile.MedicalProfileElements;
using Velranex.Core.Views.Components.General;
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Components.Profile.Dialogs;

/// <summary>
///     ImplantDialog class for creating, managing, and displaying 
///     the dialog used for implants within the application.
/// </summary>
public partial class ImplantDialog
{
    #region Cascading parameters

    /// <summary>
    ///     Instance of the MudDialog which hosts this dialog.
    /// </summary>
    [CascadingParameter]
    private MudBlazor.MudDialogInstance MudDialog { get; set; } = null!;

    #endregion

    #region Value rendering

    /// <summary>
    ///     The implant which is edited or displayed in the dialog.
    /// </summary>
    [Parameter]
    public Implant Value { get; set; } = null!;

    #endregion

    #region Injected services

    /// <summary>
    /// Used only by the markup, to fetch the localized labels for the name field and the two date
    /// fields.
    /// </summary>
    [Inject] private ILocalizationService localization { get; set; } = null!;

    #endregion
}
