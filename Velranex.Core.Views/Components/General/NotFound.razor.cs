/*
 * Shows a full-width padded panel with a centered not-found image above a large line of text whose
 * wording comes from the injected localization service. The component takes no parameters and
 * holds no state, so every render builds the same tree apart from the localized string.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.General;

public class NotFound : ComponentBase
{
    /// <summary>
    /// Injected before the first render; the text fragment reads from it each time it renders, so
    /// it shows the NotFound entry for the current language.
    /// </summary>
    [Inject] private ILocalizationService localization { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudPaper>(0);
        __builder.AddAttribute(1, "Width", "100%");
        __builder.AddAttribute(2, "Class", "pa-10");
        __builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudStack>(4);
            // Centering on both axes plus full height and width keeps the image and text in the
            // middle of the paper.
            paper.AddAttribute(5, "Justify", (Justify?)Justify.Center);
            paper.AddAttribute(6, "AlignItems", (AlignItems?)AlignItems.Center);
            paper.AddAttribute(7, "Style", "height: 100%; width:100%");
            paper.AddAttribute(8, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudImage>(9);
                stack.AddAttribute(10, "Src", "Images/icon_notfound.png");
                stack.AddAttribute(11, "Height", (int?)150);
                stack.AddAttribute(12, "Width", (int?)150);
                stack.AddAttribute(13, "ObjectFit", ObjectFit.Contain);
                stack.AddAttribute(14, "Elevation", 0);
                stack.CloseComponent();
                stack.AddMarkupContent(15, "\r\n        ");
                stack.OpenComponent<MudText>(16);
                stack.AddAttribute(17, "Style", "font-size:30px;");
                stack.AddAttribute(18, "Class", "justify-center align-center");
                // The lambda picks the General.NotFound entry of the core language model and
                // passes it to the service.
                stack.AddAttribute(19, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(20, localization.GetString<CoreLanguageModel>(x => x.General.NotFound))));
                stack.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
