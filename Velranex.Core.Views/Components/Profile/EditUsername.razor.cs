/*
 * A MudBlazor dialog for renaming a user, built as a hand-written render tree. It shows the
 * current name, a required text field bound to newUserName, and Save and Cancel buttons. Save asks
 * for a yes/no confirmation, trims the input, and passes the user id and new name to the user
 * service together with a success-toast callback. The dialog closes only when that call returns
 * true. OnInitialized dereferences the cascaded dialog instance with the null-forgiving operator,
 * so the component expects to be opened as a dialog.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.Profile;

public class EditUsername : ComponentBase
{
    /// <summary>
    /// Holds the typed name. Because the field is Immediate, ValueChanged rewrites it on each
    /// keystroke, and the re-render recomputes the Save button's Disabled state.
    /// </summary>
    private string newUserName = string.Empty;

    /// <summary>
    /// Supplied by the dialog host. Cancel and Save use null-conditional calls on it.
    /// </summary>
    [CascadingParameter] public MudDialogInstance? MudDialog { get; set; }

    [Inject] private PopupService popupService { get; set; } = default!;

    [Inject] private ILocalizationService localization { get; set; } = default!;

    [Inject] private IUserService userService { get; set; } = default!;

    [Parameter, EditorRequired] public int UserId { get; set; }

    [Parameter, EditorRequired] public string Username { get; set; } = string.Empty;

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so render diffing can match frames across renders.
        // They must stay unique and in ascending order within this method.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<ContentHeader>(2);
            title.AddAttribute(3, "HeaderText", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.EditUsernameComponent.EditUsername));
            title.CloseComponent();
        }));
        builder.AddAttribute(4, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(5);
            content.AddAttribute(6, "Class", "mb-3");
            content.AddAttribute(7, "Typo", Typo.h5);
            content.AddAttribute(8, "ChildContent", (RenderFragment)(text =>
                text.AddContent(9, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.EditUsernameComponent.OldUserName) + ": " + Username)));
            content.CloseComponent();
            content.AddMarkupContent(10, " ");
            content.OpenComponent<MudTextField<string>>(11);
            content.AddAttribute(12, "Label", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.EditUsernameComponent.NewUserName));
            content.AddAttribute(13, "InputType", InputType.Text);
            content.AddAttribute(14, "Class", "mb-3");
            content.AddAttribute(15, "Variant", Variant.Outlined);
            content.AddAttribute(16, "Margin", Margin.Dense);
            content.AddAttribute(17, "Required", true);
            content.AddAttribute(18, "Immediate", true);
            content.AddAttribute(19, "RequiredError", localization.GetString<CoreLanguageModel>(x => x.General.MustBeFilled));
            content.AddAttribute(20, "Value", newUserName);
            // Creating the callback with this as receiver makes this component re-render after
            // each change.
            content.AddAttribute(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => newUserName = value));
            content.CloseComponent();
        }));
        builder.AddAttribute(22, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(23);
            // Evaluated on every render, so an empty field keeps Save disabled until text is
            // typed.
            actions.AddAttribute(24, "Disabled", string.IsNullOrEmpty(newUserName));
            actions.AddAttribute(25, "DisableElevation", true);
            actions.AddAttribute(26, "Variant", Variant.Filled);
            actions.AddAttribute(27, "Color", Color.Primary);
            actions.AddAttribute(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            actions.AddAttribute(29, "ChildContent", (RenderFragment)(text =>
                text.AddContent(30, localization.GetString<CoreLanguageModel>(x => x.General.Save))));
            actions.CloseComponent();
            actions.AddMarkupContent(31, " ");
            actions.OpenComponent<MudButton>(32);
            actions.AddAttribute(33, "DisableElevation", true);
            actions.AddAttribute(34, "Variant", Variant.Filled);
            actions.AddAttribute(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actions.AddAttribute(36, "ChildContent", (RenderFragment)(text =>
                text.AddContent(37, localization.GetString<CoreLanguageModel>(x => x.General.Cancel))));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <inheritdoc/>
    protected override void OnInitialized() => MudDialog!.SetOptions(new DialogOptions { CloseOnEscapeKey = false, BackdropClick = false, MaxWidth = MaxWidth.Small });

    /// <summary>
    /// Closes the dialog with a cancelled result, without calling the user service.
    /// </summary>
    private void Cancel() => MudDialog?.Cancel();

    /// <summary>
    /// Runs confirmation, trimming, the service call and closing, in that order.
    /// </summary>
    private async Task Save()
    {
        // A Negative answer returns before trimming or calling the service, leaving the field and
        // the dialog as they were.
        if (await popupService.ShowMessageDialog<CoreLanguageModel>(Models.General.Popup.DialogType.YesNo, x => x.Pages.Profile.EditUsernameComponent.EditUsernameConfirm) is Models.General.Popup.PopupDialogResult.Negative) return;

        // The trimmed value is stored back into the field, so it is also what the text box shows
        // after the next render.
        newUserName = newUserName.Trim();
        // The lambda receives the service's response and hands it, with the success toast text, to
        // the default helper.
        var result = await userService.EditUsername(UserId, newUserName, response => DefaultErrorProvider.ShowDefaultSuccessMessage<CoreLanguageModel>(x => x.Pages.Profile.EditUsernameComponent.SuccessSaveToast, response, popupService));
        // On false the dialog stays open, so the user can change the name and save again.
        if (!result) return;
        MudDialog?.Close();
    }
}
