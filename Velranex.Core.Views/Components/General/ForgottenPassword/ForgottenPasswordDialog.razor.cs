/*
 * Code-behind for a MudBlazor dialog that makes itself a small, centered modal which escape,
 * backdrop clicks and a close button cannot dismiss.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Core.Views.Components.General.ForgottenPassword;

public partial class ForgottenPasswordDialog
{
    [CascadingParameter]
    public MudDialogInstance MudDialog { get; set; } = null!;

    [Parameter]
    public string? ResetToken { get; set; }

    [Inject]
    private ILocalizationService localization { get; set; } = null!;

    protected override void OnInitialized()
    {
        // The null-conditional skips these options when no dialog instance is cascaded.
        MudDialog?.SetOptions(new DialogOptions
        {
            CloseOnEscapeKey = false,
            BackdropClick = false,
            Position = DialogPosition.Center,
            CloseButton = false,
            MaxWidth = MaxWidth.Small
        });
    }

    private void Cancel()
    {
        // Closes with a canceled result, which callers can tell apart from an Ok close.
        MudDialog?.Cancel();
    }
}
