/*
 * Shows a full-screen MudBlazor dialog whose text sits inside a div with the id held in
 * PRINT_AREA_DIVID, followed by a Cancel and a Print button. OnInitialized first applies dialog
 * options to the cascaded dialog instance. After that, Cancel closes the dialog through that
 * instance, and Submit passes the same div id to the injected JavaScript service's PrintDiv.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces;
using Velranex.Prescription.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Drawing;
using Append.Blazor.Printing;

namespace Velranex.Prescription.Views.Components.Dispense.Dialogs
{
    public class PrintDispenseDialog : ComponentBase
    {
        /// <summary>
        /// Filled by MudBlazor's dialog host when the dialog is shown through its dialog service;
        /// both Cancel and OnInitialized act on this instance.
        /// </summary>
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; } = new MudDialogInstance();
        [Inject]
        private IJavaScriptService javaScriptService { get; set; }
        [Inject]
        private PopupService popupService { get; set; }
        [Inject]
        private IEesztAuthenticationService eesztAuthenticationService { get; set; }
        [Inject]
        private ILocalizationService localization { get; set; }

        /// <summary>
        /// Used both as the id of the content div and as the argument to PrintDiv, so the printed
        /// element and the rendered element stay the same by construction.
        /// </summary>
        private const string PRINT_AREA_DIVID = "PrintArea";
        /// <summary>
        /// The integer passed to each builder call is a sequence number Blazor uses to diff one
        /// render against the next; keep them unique and increasing in source order when adding or
        /// moving elements.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudDialog>(0);
            // Only what is placed inside this div (the two headings) falls within the element
            // Submit asks to print.
            __builder.AddAttribute(1, "DialogContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenElement(2, "div");
                __builder2.AddAttribute(3, "id", PRINT_AREA_DIVID);
                __builder2.OpenComponent<MudText>(4);
                // TypeCheck only fixes the compile-time type of the attribute value and passes the
                // value through unchanged.
                __builder2.AddAttribute(5, "Align", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Align>(global::MudBlazor.Align.Center));
                __builder2.AddAttribute(6, "Typo", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.h5));
                __builder2.AddAttribute(7, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.AddMarkupContent(8, "\r\n\r\n            Kiadási igazolás\r\n\r\n            ");
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(9, "\r\n\r\n            ");
                __builder2.OpenComponent<MudText>(10);
                __builder2.AddAttribute(11, "Align", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Align>(global::MudBlazor.Align.Center));
                __builder2.AddAttribute(12, "Typo", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.h6));
                __builder2.AddAttribute(13, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.AddMarkupContent(14, "\r\n\r\n            Kiadás dátuma: 2023. 03. 08. 11:19:41\r\n\r\n            ");
                }
                ));
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            ));
            // The buttons sit in DialogActions, outside the PrintArea div, so they are not part of
            // the element handed to PrintDiv.
            __builder.AddAttribute(15, "DialogActions", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<MudButton>(16);
                __builder2.AddAttribute(17, "DropShadow", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                __builder2.AddAttribute(18, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Filled));
                // Creating the callback with this as receiver makes Blazor re-render this
                // component after Cancel runs.
                __builder2.AddAttribute(19, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Cancel)));
                __builder2.AddAttribute(20, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.AddMarkupContent(21, "\r\n\r\n            Cancel\r\n\r\n        ");
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(22, "\r\n\r\n        ");
                __builder2.OpenComponent<MudButton>(23);
                __builder2.AddAttribute(24, "DropShadow", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                __builder2.AddAttribute(25, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Primary));
                __builder2.AddAttribute(26, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>(global::MudBlazor.Variant.Filled));
                // Same callback pattern as the Cancel button, here bound to Submit.
                __builder2.AddAttribute(27, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Submit)));
                __builder2.AddAttribute(28, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.AddMarkupContent(29, "\r\n\r\n            Print\r\n\r\n        ");
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }

        /// <summary>
        /// Awaits the print call on the div and leaves the dialog open afterwards, since nothing
        /// here closes it.
        /// </summary>
        private async void Submit()
        {
          await javaScriptService.PrintDiv(PRINT_AREA_DIVID);
    }

        /// <summary>
        /// Ends the dialog with a canceled result for whoever opened it.
        /// </summary>
        private void Cancel()
        {
          MudDialog.Cancel();
    }

        /// <summary>
        /// Runs once before the first render, so the options below are in place when the dialog
        /// first appears.
        /// </summary>
        protected override void OnInitialized()
        {
            // Escape, backdrop click and the header close button are all turned off, which leaves
            // the Cancel button as the only way shown here to close the dialog.
            DialogOptions options = new DialogOptions()
            {
                FullScreen = true,
                CloseOnEscapeKey = false,
                BackdropClick = false,
                Position = DialogPosition.Center,
                CloseButton = false,
            };
            MudDialog.SetOptions(options);
        }
    }
}
