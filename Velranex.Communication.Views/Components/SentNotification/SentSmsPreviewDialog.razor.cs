/*
 * Renders a read-only preview of a sent SMS inside a MudBlazor dialog that has a Cancel action.
 * OnInitialized sets the cascaded dialog's options once. BuildRenderTree shows the caller's Title
 * as the header, a coloured status line with an icon chosen from Value.Result.IsSuccessful, the
 * recipient number, the message text and, on failure, an error caption. The Cancel button calls
 * Close, which closes the same cascaded dialog instance with a cancel result so the code that
 * opened it can tell the dialog was dismissed.
 */
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Communication.Views.Components.SentNotification
{
    public class SentSmsPreviewDialog : FendaRaComponentBase
    {
        /// <summary>
        /// Null when nothing cascades a dialog instance. OnInitialized and Close both guard against
        /// that case.
        /// </summary>
        [CascadingParameter]
        private MudDialogInstance? MudDialog { get; set; }

        [Inject]
        private ILocalizationService localization { get; set; } = default!;

        /// <summary>
        /// Read without null checks for Result, PhoneNumber and Text while rendering, so callers
        /// must supply it.
        /// </summary>
        [Parameter]
        [EditorRequired]
        public SentSms Value { get; set; } = default!;

        /// <summary>
        /// The header shows whatever the caller passes here, rather than a localized caption.
        /// </summary>
        [Parameter]
        public string Title { get; set; } = default!;
                

        /// <summary>
        /// The null-conditional call means Cancel does nothing outside a dialog.
        /// DialogResult.Cancel marks the result as canceled for whoever awaits the dialog.
        /// </summary>
        private void Close() => MudDialog?.Close(DialogResult.Cancel());

        /// <summary>
        /// Same option changes as the push preview: a close button, ignored backdrop clicks and a
        /// Medium maximum width, applied through SetOptions.
        /// </summary>
        protected override void OnInitialized()
        {
            if (MudDialog is not null)
            {
                MudDialog.Options.CloseButton = true;
                MudDialog.Options.BackdropClick = false;
                MudDialog.Options.MaxWidth = MaxWidth.Medium;
                MudDialog.SetOptions(MudDialog.Options);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "TitleContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenComponent<ContentHeader>(2);
                titleBuilder.AddAttribute(3, "HeaderText", Title);
                titleBuilder.CloseComponent();
            }));
            builder.AddAttribute(4, "DialogContent", (RenderFragment)(contentBuilder =>
            {
                // The status line sits above the scrolling container, so it stays visible while
                // the body scrolls. Each branch has its own colour, icon markup and sequence
                // numbers (5-13 and 14-22), so a change of outcome replaces these frames instead
                // of patching them.
                if (Value.Result.IsSuccessful)
                {
                    contentBuilder.OpenComponent<MudText>(5);
                    contentBuilder.AddAttribute(6, "Color", Color.Success);
                    contentBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.OpenComponent<MudIcon>(8);
                        // The Icon attribute takes raw SVG path markup rather than a named icon.
                        // The same localized status text is also set as the icon's Title.
                        textBuilder.AddAttribute(9, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm-2 15-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>");
                        textBuilder.AddAttribute(10, "Color", Color.Success);
                        textBuilder.AddAttribute(11, "Title", localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SuccessSent));
                        textBuilder.CloseComponent();
                        // A literal space separates the icon from the text, because they are added
                        // as adjacent frames with no whitespace between them.
                        textBuilder.AddContent(12, " ");
                        textBuilder.AddContent(13, localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SuccessSent));
                    }));
                    contentBuilder.CloseComponent();
                }
                else
                {
                    contentBuilder.OpenComponent<MudText>(14);
                    contentBuilder.AddAttribute(15, "Color", Color.Error);
                    contentBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.OpenComponent<MudIcon>(17);
                        textBuilder.AddAttribute(18, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-2h2v2zm0-4h-2V7h2v6z\"/>");
                        textBuilder.AddAttribute(19, "Color", Color.Error);
                        textBuilder.AddAttribute(20, "Title", localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.UnSuccessSent));
                        textBuilder.CloseComponent();
                        textBuilder.AddContent(21, " ");
                        textBuilder.AddContent(22, localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.UnSuccessSent));
                    }));
                    contentBuilder.CloseComponent();
                }
                // Same scroll limits as the push preview: at most 45vmax tall, scrolling
                // vertically beyond that.
                contentBuilder.OpenComponent<MudContainer>(23);
                contentBuilder.AddAttribute(24, "Class", "pa-0 pb-4");
                contentBuilder.AddAttribute(25, "Style", "width:auto; height:auto; max-height: 45vmax; overflow-y: scroll");
                contentBuilder.AddAttribute(26, "ChildContent", (RenderFragment)(containerBuilder =>
                {
                    containerBuilder.OpenComponent<MudText>(27);
                    containerBuilder.AddAttribute(28, "Typo", Typo.body1);
                    containerBuilder.AddAttribute(29, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        // Only the label and colon sit inside the bold element. The phone number
                        // follows outside it after a separate space, so the number renders in
                        // normal weight.
                        textBuilder.OpenElement(30, "b");
                        textBuilder.AddContent(31, localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SentSmsDialog.RecipientPhoneNumber));
                        textBuilder.AddContent(32, ": ");
                        textBuilder.CloseElement();
                        textBuilder.AddContent(33, " ");
                        textBuilder.AddContent(34, Value.PhoneNumber);
                    }));
                    containerBuilder.CloseComponent();
                    // A read-only, three-line outlined field shows the sent text, so long messages
                    // are visible without editing being possible.
                    containerBuilder.OpenComponent<MudTextField<string>>(36);
                    containerBuilder.AddAttribute(37, "Variant", Variant.Outlined);
                    containerBuilder.AddAttribute(38, "Lines", 3);
                    containerBuilder.AddAttribute(39, "Value", Value.Text);
                    containerBuilder.AddAttribute(40, "ReadOnly", true);
                    containerBuilder.CloseComponent();
                    // On failure, the localized error caption is appended below the message text
                    // inside the scrolling container.
                    if (!Value.Result.IsSuccessful)
                    {
                        containerBuilder.OpenComponent<MudText>(41);
                        containerBuilder.AddAttribute(42, "Typo", Typo.h6);
                        containerBuilder.AddAttribute(43, "ChildContent", (RenderFragment)(textBuilder =>
                            textBuilder.AddContent(44, localization.GetString<SentNotificationLanguageModel>(x => x.Components.ErrorMessage))));
                        containerBuilder.CloseComponent();
                    }
                }));
                contentBuilder.CloseComponent();
            }));
            // Creating the callback with this as receiver ties the click to this component, which
            // re-renders after Close runs. The button label comes from the general Cancel string
            // in CoreLanguageModel rather than from the notification strings.
            builder.AddAttribute(45, "DialogActions", (RenderFragment)(actionsBuilder =>
            {
                actionsBuilder.OpenComponent<MudButton>(46);
                actionsBuilder.AddAttribute(47, "DropShadow", false);
                actionsBuilder.AddAttribute(48, "Variant", Variant.Filled);
                actionsBuilder.AddAttribute(49, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
                actionsBuilder.AddAttribute(50, "ChildContent", (RenderFragment)(buttonBuilder =>
                    buttonBuilder.AddContent(51, localization.GetString<CoreLanguageModel>(x => x.General.Cancel))));
                actionsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
