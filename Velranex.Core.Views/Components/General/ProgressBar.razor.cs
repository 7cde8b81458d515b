/*
 * Renders a MudDialog with no content padding and automatic width, whose content is a centred
 * container holding a large, primary-coloured indeterminate spinner above a bold caption. Only
 * DialogContent is supplied, so the dialog has no action buttons of its own. The caption is
 * LoadingText, or a localized fallback when that is empty.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.General
{
    public class ProgressBar : ComponentBase
    {
        /// <summary>
        /// Declared non-nullable, yet the render path checks for null or empty and substitutes the
        /// localized PleaseWait string, so leaving it unset still shows a caption.
        /// </summary>
        [Parameter]
        public string LoadingText { get; set; } = null!;

        [Inject]
        private ILocalizationService localization { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            // Removing the dialog's content padding lets the container's own pa-5 class set the
            // spacing.
            builder.AddAttribute(1, "ContentStyle", "padding:0");
            builder.AddAttribute(2, "Style", "width:auto;");
            builder.AddAttribute(3, "DialogContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<MudContainer>(4);
                dialog.AddAttribute(5, "Class", "d-flex flex-column justify-center align-center pa-5");
                dialog.AddAttribute(6, "ChildContent", (RenderFragment)(container =>
                {
                    container.OpenComponent<MudProgressCircular>(7);
                    container.AddAttribute(8, "Color", Color.Primary);
                    container.AddAttribute(9, "Size", Size.Large);
                    // Indeterminate means no progress value is tracked; the spinner animates for
                    // as long as the dialog is shown.
                    container.AddAttribute(10, "Indeterminate", true);
                    container.CloseComponent();

                    container.OpenComponent<MudText>(12);
                    container.AddAttribute(13, "Class", "d-flex flex-column justify-center align-center mt-3");
                    container.AddAttribute(14, "Style", "font-weight:bold; font-size:large");
                    container.AddAttribute(15, "ChildContent", (RenderFragment)(text =>
                    {
                        if (string.IsNullOrEmpty(LoadingText))
                        {
                            text.AddContent(16, localization.GetString<CoreLanguageModel>(x => x.General.PleaseWait));
                        }
                        else
                        {
                            text.AddContent(17, LoadingText);
                        }
                    }));
                    container.CloseComponent();
                }));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
