/*
 * Renders a MudBlazor dialog body with an optional status icon, a bold title and a message, plus a
 * confirm button and, for the Question type only, a cancel button. Parameters come from whoever
 * opens the dialog. OnInitialized runs before the first render and, for questions, moves the
 * caller's Color onto the confirm button and resets Color so the cancel button uses the default
 * color. Confirm closes the cascaded dialog instance with Item as the result value, and Cancel
 * cancels it, so the caller gets back whatever object it passed in.
 */
using Velranex.Core.Models.General.Popup;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Linq.Expressions;
using static Velranex.Core.Models.General.Popup.DialogType;

namespace Velranex.Core.Views.Components.General;

public class MessageDialog : ComponentBase
{
    /// <summary>
    /// MudBlazor cascades this instance when the component is shown as a dialog; Confirm and Cancel
    /// use it to end the dialog and do nothing if it is null.
    /// </summary>
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }

    [Parameter]
    public string TitleText { get; set; }

    [Parameter]
    public RenderFragment MessageRenderer { get; set; }

    [Parameter]
    public string MessageText { get; set; }

    [Parameter]
    public string CancelButtonText { get; set; }

    [Parameter]
    public string ConfirmButtonText { get; set; }

    [Parameter]
    public Color Color { get; set; } = Color.Default;

    /// <summary>
    /// This is not a parameter. OnInitialized sets it only for Question dialogs; for other types it
    /// keeps the enum's default value.
    /// </summary>
    public Color ConfirmColor { get; set; }

    [Parameter]
    public DialogType Icon { get; set; }

    /// <summary>
    /// Returned unchanged inside the Ok result when the user confirms.
    /// </summary>
    [Parameter]
    public object Item { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Each sequence number is a fixed literal per call site so the renderer's diff can match
        // frames between renders; reusing or shuffling them would force needless rebuilds.
        __builder.OpenComponent<MudDialog>(0);
        __builder.AddAttribute(1, "ContentStyle", "padding:0 !important");
        __builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudContainer>(3);
            content.AddAttribute(4, "Class", "d-flex flex-row align-stretch pa-0 mb-5");
            content.AddAttribute(5, "ChildContent", (RenderFragment)(container =>
            {
                // An Icon value with no mapping yields null, so no image is emitted and the text
                // column fills the row alone.
                var iconSource = Icon switch
                {
                    DialogType.Information => "Images/icon_info.png",
                    DialogType.Warning => "Images/icon_warning.png",
                    DialogType.Error => "Images/icon_error.png",
                    DialogType.Success => "Images/icon_checked.png",
                    DialogType.Question => "Images/icon_question.png",
                    _ => null
                };

                if (iconSource != null)
                {
                    container.OpenComponent<MudImage>(6);
                    container.AddAttribute(7, "Class", "ma-0 pa-0 align-start");
                    container.AddAttribute(8, "Src", iconSource);
                    container.AddAttribute(9, "Height", (int?)180);
                    container.AddAttribute(10, "Width", (int?)180);
                    container.AddAttribute(11, "ObjectFit", ObjectFit.Contain);
                    container.AddAttribute(12, "Elevation", 0);
                    container.CloseComponent();
                }

                container.OpenComponent<MudContainer>(13);
                container.AddAttribute(14, "Class", "d-flex flex-column justify-end align-end mb-5 mr-2");
                container.AddAttribute(15, "ChildContent", (RenderFragment)(texts =>
                {
                    texts.OpenComponent<MudText>(16);
                    texts.AddAttribute(17, "Class", "d-flex flex-column justify-center align-end mb-1");
                    texts.AddAttribute(18, "Style", "font-weight:bold; font-size:large");
                    texts.AddAttribute(19, "ChildContent", (RenderFragment)(title => title.AddContent(20, TitleText)));
                    texts.CloseComponent();

                    // A custom RenderFragment takes precedence, and MessageText is ignored
                    // whenever MessageRenderer is set.
                    if (MessageRenderer == null)
                    {
                        texts.OpenComponent<MudText>(21);
                        texts.AddAttribute(22, "Class", "d-flex flex-column justify-center align-end");
                        texts.AddAttribute(23, "Style", "text-align:end; font-weight:100; font-size:small");
                        texts.AddAttribute(24, "ChildContent", (RenderFragment)(message => message.AddContent(25, MessageText)));
                        texts.CloseComponent();
                    }
                    else
                    {
                        texts.AddContent(26, MessageRenderer);
                    }
                }));
                container.CloseComponent();
            }));
            content.CloseComponent();
        }));
        __builder.AddAttribute(27, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(28);
            // For Question this holds the caller's Color. For other types it holds whatever
            // ConfirmColor had, because OnInitialized does not touch it.
            actions.AddAttribute(29, "Color", ConfirmColor);
            actions.AddAttribute(30, "Variant", Variant.Filled);
            actions.AddAttribute(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
            actions.AddAttribute(32, "DisableElevation", true);
            actions.AddAttribute(33, "ChildContent", (RenderFragment)(confirm => confirm.AddContent(34, ConfirmButtonText)));
            actions.CloseComponent();

            // Other dialog types render only the confirm button.
            if (Icon == Question)
            {
                actions.OpenComponent<MudButton>(35);
                actions.AddAttribute(36, "DisableElevation", true);
                actions.AddAttribute(37, "Color", Color);
                actions.AddAttribute(38, "Variant", Variant.Filled);
                actions.AddAttribute(39, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(40, "ChildContent", (RenderFragment)(cancel => cancel.AddContent(41, CancelButtonText)));
                actions.CloseComponent();
            }
        }));
        __builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // For example, Icon = Question with Color = Primary gives a Primary confirm button and a
        // Default cancel button. This runs once per instance, so the swap is not repeated on later
        // parameter updates.
        if (Icon == Question)
        {
            this.ConfirmColor = Color;
            this.Color = Color.Default;
        }
    }

    private void Cancel()
    {
        MudDialog?.Cancel();
    }

    private void Confirm()
    {
        // Closing with Ok(Item) gives the awaiting caller a non-cancelled result that carries
        // Item, which may be null.
        MudDialog?.Close(DialogResult.Ok(Item));
    }
}
