/*
 * Renders a read-only dialog for one sent email: a status line chosen by whether the send
 * succeeded, the recipient address and subject, the email body rendered as markup, and, on
 * failure, an extra localized error message. The render tree is built by hand. BuildRenderTree
 * fills the dialog's title, content and action slots, and BuildDialogContent places BuildSummary
 * inside the first card. BuildSummary calls BuildSendStatus for the status row. OnInitialized
 * adjusts the cascaded dialog instance's options before the first render, and the one button
 * closes the dialog with a cancel result.
 */
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Communication.Views.Components.SentNotification;

public class SentEmailPreviewDialog : FendaRaComponentBase
{
    /// <summary>
    /// Both constants are SVG path markup passed to MudIcon's Icon parameter; BuildSummary picks
    /// one by Value.Result.IsSuccessful.
    /// </summary>
    private const string SuccessIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm-2 15-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>";
    private const string ErrorIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-2h2v2zm0-4h-2V7h2v6z\"/>";

    [Inject]
    private ILocalizationService localization { get; set; } = null!;

    /// <summary>
    /// Must be set before rendering, since the content builders read Value and Value.Result
    /// directly.
    /// </summary>
    [Parameter, EditorRequired]
    public SentEmail Value { get; set; } = null!;
    [Parameter]
    public string Title { get; set; } = null!;

    #region Mud Dialog

    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; } = null!;

    /// <summary>
    /// A cancel result lets the code that opened the dialog tell this dismissal apart from a
    /// confirmed result.
    /// </summary>
    private void Close()
        => MudDialog.Close(DialogResult.Cancel());

    #endregion

    protected override void OnInitialized()
    {
        // When no dialog instance is cascaded, the option changes are skipped. Otherwise the
        // mutated Options are written back through SetOptions so the close button and
        // backdrop-click closing are turned off. That leaves the button from BuildDialogActions as
        // the dialog's own close control.
        if (MudDialog is not null)
        {
            MudDialog.Options.CloseButton = false;
            MudDialog.Options.BackdropClick = false;
            MudDialog.Options.MaxWidth = MaxWidth.Medium;
            MudDialog.SetOptions(MudDialog.Options);
        }
    }

    /// <summary>
    /// Sequence numbers are assigned by hand and must stay fixed per call site, because Blazor's
    /// diff matches frames by sequence. The outer frames use 0–4 and 64, the content builders use
    /// 5–63 and the actions use 65–70, so new frames need unused numbers rather than renumbering
    /// their neighbours.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<ContentHeader>(2);
            title.AddAttribute(3, "HeaderText", Title);
            title.CloseComponent();
        }));
        builder.AddAttribute(4, "DialogContent", (RenderFragment)BuildDialogContent);
        builder.AddAttribute(64, "DialogActions", (RenderFragment)BuildDialogActions);
        builder.CloseComponent();
    }

    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudContainer>(5);
        builder.AddAttribute(6, "Class", "pa-0");
        // Caps the visible content at 45% of the larger viewport side and scrolls the rest, so a
        // long email body does not stretch the dialog.
        builder.AddAttribute(7, "Style", "width:auto; height:auto; max-height: 45vmax; overflow-y: scroll");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(container =>
        {
            container.OpenComponent<MudCard>(9);
            container.AddAttribute(10, "Elevation", 0);
            container.AddAttribute(11, "Outlined", false);
            container.AddAttribute(12, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardContent>(13);
                card.AddAttribute(14, "Class", "pa-0 pb-3");
                card.AddAttribute(15, "ChildContent", (RenderFragment)BuildSummary);
                card.CloseComponent();
            }));
            container.CloseComponent();
            container.AddMarkupContent(51, "\r\n\r\n            ");

            container.OpenComponent<MudCard>(52);
            container.AddAttribute(53, "Outlined", true);
            container.AddAttribute(54, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardContent>(55);
                card.AddAttribute(56, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudText>(57);
                    content.AddAttribute(58, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(59, (MarkupString)Value.HtmlContent)));
                    content.CloseComponent();
                }));
                card.CloseComponent();
            }));
            container.CloseComponent();

            // On failure this message appears below the body card, in addition to the error status
            // line at the top of the summary.
            if (!Value.Result.IsSuccessful)
            {
                container.OpenComponent<MudText>(60);
                container.AddAttribute(61, "Typo", Typo.h6);
                container.AddAttribute(62, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(63, localization.GetString<SentNotificationLanguageModel>(x => x.Components.ErrorMessage))));
                container.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    private void BuildSummary(RenderTreeBuilder builder)
    {
        // BuildSendStatus uses nine sequence numbers starting from its argument, so the success
        // branch occupies 16–24 and the error branch 25–33. Keeping the ranges disjoint lets the
        // diff treat the two branches as different frames, and the recipient line resumes at 34.
        if (Value.Result.IsSuccessful)
            BuildSendStatus(builder, 16, Color.Success, SuccessIcon,
                localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SuccessSent));
        else
            BuildSendStatus(builder, 25, Color.Error, ErrorIcon,
                localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.UnSuccessSent));

        builder.OpenComponent<MudText>(34);
        builder.AddAttribute(35, "Typo", Typo.body1);
        builder.AddAttribute(36, "ChildContent", (RenderFragment)(text =>
        {
            text.OpenElement(37, "b");
            text.AddContent(38, localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SentEmailDialog.RecipientEmailAddress));
            text.AddMarkupContent(39, ":\r\n                        ");
            text.CloseElement();
            text.AddMarkupContent(40, "\r\n                        ");
            text.AddContent(41, Value.RecipientEmailAddress);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(42, "\r\n\r\n\r\n                    ");

        builder.OpenComponent<MudText>(43);
        builder.AddAttribute(44, "Typo", Typo.body1);
        builder.AddAttribute(45, "ChildContent", (RenderFragment)(text =>
        {
            text.OpenElement(46, "b");
            text.AddContent(47, localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SentEmailDialog.Subject));
            text.AddMarkupContent(48, ":\r\n                        ");
            text.CloseElement();
            text.AddContent(49, " ");
            text.AddContent(50, Value.Subject);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Emits a coloured MudText holding an icon whose tooltip and following text are the same
    /// message. Every frame is numbered as an offset of 0 to 8 from sequence, so each caller must
    /// reserve nine consecutive numbers.
    /// </summary>
    private static void BuildSendStatus(RenderTreeBuilder builder, int sequence, Color color, string icon, string message)
    {
        builder.OpenComponent<MudText>(sequence);
        builder.AddAttribute(sequence + 1, "Color", color);
        builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(text =>
        {
            text.OpenComponent<MudIcon>(sequence + 3);
            text.AddAttribute(sequence + 4, "Icon", icon);
            text.AddAttribute(sequence + 5, "Color", color);
            text.AddAttribute(sequence + 6, "Title", message);
            text.CloseComponent();
            text.AddMarkupContent(sequence + 7, "\r\n                            ");
            text.AddContent(sequence + 8, message);
        }));
        builder.CloseComponent();
    }

    private void BuildDialogActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(65);
        builder.AddAttribute(66, "DropShadow", false);
        builder.AddAttribute(67, "Variant", Variant.Filled);
        // Creating the callback with this as receiver routes the click through the component,
        // which then calls Close.
        builder.AddAttribute(68, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
        builder.AddAttribute(69, "ChildContent", (RenderFragment)(button =>
            button.AddContent(70, localization.GetString<CoreLanguageModel>(x => x.General.Cancel))));
        builder.CloseComponent();
    }
}
