/*
 * Shows a newly generated password in a MudBlazor dialog that the user cannot dismiss by clicking
 * the backdrop or pressing Escape. It can only be closed through the header close control or the
 * Close button, and both cancel the dialog instance. OnInitialized adjusts the cascaded dialog's
 * options before the first render, and BuildRenderTree then lays out the title, the localized
 * hints, the password in bold and a copy button. Clicking copy sends NewPassword to the JavaScript
 * service and, once that call completes, shows an info toast through PopupService.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;

using Velranex.Core.Views.ViewLogic;
using Velranex.Core.Views.Components.General;

using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Views.Components.User
{
    /// <summary>
    /// Dialog for presenting a new generated password to the user
    /// </summary>
    public class NewPasswordDialog : ComponentBase
    {
        /// <summary>
        /// Inner SVG markup handed to the copy button as its Icon value in BuildRenderTree.
        /// </summary>
        private const string CopyIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M18,2H9C7.9,2,7,2.9,7,4v12c0,1.1,0.9,2,2,2h9c1.1,0,2-0.9,2-2V4C20,2.9,19.1,2,18,2z M18,16H9V4h9V16z M3,15v-2h2v2H3z M3,9.5h2v2H3V9.5z M10,20h2v2h-2V20z M3,18.5v-2h2v2H3z M5,22c-1.1,0-2-0.9-2-2h2V22z M8.5,22h-2v-2h2V22z M13.5,22L13.5,22l0-2h2 v0C15.5,21.1,14.6,22,13.5,22z M5,6L5,6l0,2H3v0C3,6.9,3.9,6,5,6z\"/>";

        #region Dependencies

        /// <summary>
        /// Used only after a successful clipboard write, to show the confirmation toast.
        /// </summary>
        [Inject]
        private PopupService popupService { get; set; }

        /// <summary>
        /// Performs the clipboard write in OnClickCopyToClipboard.
        /// </summary>
        [Inject]
        private IJavaScriptService javaSriptService { get; set; }
        #endregion

        #region Internal Variables

        /// <summary>
        /// Supplies every visible string, resolved on each render, so the texts follow the current
        /// language whenever the dialog re-renders.
        /// </summary>
        [Inject]
        private ILocalizationService localization { get; set; }

        /// <summary>
        /// Cascading variable for the MudDialog System from viewmanager
        /// </summary>
        [CascadingParameter]
        public MudDialogInstance MudDialog { get; set; }

        /// <summary>
        /// The new password that was generated
        /// </summary>
        [Parameter]
        public string NewPassword { get; set; } = string.Empty;

        #endregion

        #region Startup

        /// <summary>
        /// Standard override on page initialization
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // MudDialog is cascaded only when this component is shown through the dialog system.
            // If it is absent, the option changes are skipped and both close callbacks do nothing
            // because of their null-conditional calls.
            if (MudDialog != null)
            {
                // The options object is changed in place and then passed back through SetOptions
                // so the open dialog applies it. Turning off backdrop clicks and the Escape key
                // keeps the password on screen until the user closes it deliberately.
                MudDialog.Options.Position = DialogPosition.Center;
                MudDialog.Options.CloseButton = false;
                MudDialog.Options.BackdropClick = false;
                MudDialog.Options.MaxWidth = MaxWidth.Large;
                MudDialog.Options.CloseOnEscapeKey = false;
                MudDialog.SetOptions(MudDialog.Options);
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Builds the dialog with the password, the copy button and the close action
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals that increase through the method, so Blazor's
            // diff can match frames between renders. New frames need new unused literals, never
            // values computed at runtime or inside loops.
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "DisableSidePadding", true);
            builder.AddAttribute(2, "TitleContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenComponent<ContentHeader>(3);
                titleBuilder.AddAttribute(4, "HeaderText", localization.GetString((CoreLanguageModel x) => x.General.PasswordReset));
                titleBuilder.AddAttribute(5, "ShowCloseButton", true);
                // This calls Cancel, as the Close button does, so whoever awaits the dialog gets a
                // canceled result whichever control is used.
                titleBuilder.AddAttribute(6, "CloseClick", EventCallback.Factory.Create(this, () => MudDialog?.Cancel()));
                titleBuilder.CloseComponent();
            }));
            builder.AddAttribute(7, "DialogContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<MudText>(8);
                contentBuilder.AddAttribute(9, "Typo", Typo.body2);
                contentBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(11, localization.GetString((CoreLanguageModel x) => x.General.NewPasswordforTheUser));
                }));
                contentBuilder.CloseComponent();
                // This whitespace only mirrors markup formatting and has no layout role beyond
                // inline spacing.
                contentBuilder.AddMarkupContent(12, "\r\n\r\n        ");

                contentBuilder.OpenElement(13, "div");
                // A flex row holding the password, a MudSpacer that pushes the copy button to the
                // far end, and the button.
                contentBuilder.AddAttribute(14, "class", "d-flex my-5");

                contentBuilder.OpenComponent<MudText>(15);
                contentBuilder.AddAttribute(16, "Typo", Typo.h5);
                contentBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.OpenElement(18, "strong");
                    // AddContent HTML-encodes the string, so characters such as < or & in the
                    // password appear literally rather than being parsed as markup.
                    textBuilder.AddContent(19, NewPassword);
                    textBuilder.CloseElement();
                }));
                contentBuilder.CloseComponent();
                contentBuilder.AddMarkupContent(20, "\r\n            ");

                contentBuilder.OpenComponent<MudSpacer>(21);
                contentBuilder.CloseComponent();
                contentBuilder.AddMarkupContent(22, "\r\n            ");

                contentBuilder.OpenComponent<MudIconButton>(23);
                contentBuilder.AddAttribute(24, "Variant", Variant.Outlined);
                contentBuilder.AddAttribute(25, "Title", localization.GetString((CoreLanguageModel x) => x.General.CopyToClipboardTooltip));
                // Creating the callback with this as receiver makes the component re-render after
                // the handler's task finishes.
                contentBuilder.AddAttribute(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickCopyToClipboard));
                contentBuilder.AddAttribute(27, "Icon", CopyIcon);
                contentBuilder.AddAttribute(28, "Size", Size.Small);
                contentBuilder.AddAttribute(29, "Color", Color.Inherit);
                contentBuilder.CloseComponent();

                contentBuilder.CloseElement();
                contentBuilder.AddMarkupContent(30, "\r\n\r\n        ");

                contentBuilder.OpenComponent<MudText>(31);
                contentBuilder.AddAttribute(32, "Typo", Typo.body2);
                contentBuilder.AddAttribute(33, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(34, localization.GetString((CoreLanguageModel x) => x.General.NewPasswordMessage));
                }));
                contentBuilder.CloseComponent();
                contentBuilder.AddMarkupContent(35, "\r\n        ");

                contentBuilder.OpenComponent<MudText>(36);
                contentBuilder.AddAttribute(37, "Class", "mt-2");
                // The closing warning is drawn in the error colour and in bold to set it apart
                // from the neutral body text above it.
                contentBuilder.AddAttribute(38, "Color", Color.Error);
                contentBuilder.AddAttribute(39, "Typo", Typo.body2);
                contentBuilder.AddAttribute(40, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.OpenElement(41, "strong");
                    textBuilder.AddContent(42, localization.GetString((CoreLanguageModel x) => x.General.NewPasswordImportantMessage));
                    textBuilder.CloseElement();
                }));
                contentBuilder.CloseComponent();
            }));
            builder.AddAttribute(43, "DialogActions", (RenderFragment)(actionBuilder =>
            {
                actionBuilder.OpenComponent<MudButton>(44);
                actionBuilder.AddAttribute(45, "Variant", Variant.Filled);
                actionBuilder.AddAttribute(46, "DisableElevation", true);
                // Cancel again rather than Close, matching the header control, so both exits
                // report the same result.
                actionBuilder.AddAttribute(47, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog?.Cancel()));
                actionBuilder.AddAttribute(48, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(49, localization.GetString((CoreLanguageModel x) => x.General.Close));
                }));
                actionBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        #endregion

        /// <summary>
        /// The toast is shown only after the clipboard call completes. If CopyToClipboard throws,
        /// no toast appears and the exception propagates through the event callback.
        /// </summary>
        private async Task OnClickCopyToClipboard()
        {
            await javaSriptService.CopyToClipboard(NewPassword);

            // The message is looked up on each click, so it uses the language active at that
            // moment.
            var toast = new ToastSettings()
            {
                Type = ToastType.Info,
                Message = localization.GetString((CoreLanguageModel x) => x.General.CopyToClipboard)
            };

            popupService.ShowToast(toast);
        }

    }
}
