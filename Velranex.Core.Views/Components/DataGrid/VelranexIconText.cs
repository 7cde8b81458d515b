/*
 * Renders a horizontal MudStack holding an optional MudIcon followed by a MudText showing Value.
 * The tree is built directly in BuildRenderTree rather than through markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.DataGrid;

public class VelranexIconText:ComponentBase
{
    [Parameter]
    public string Icon { get; set; }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string Value { get; set; }

    [Parameter]
    public bool HideIfValueNull { get; set; }

    [Parameter]
    public Size IconSize { get; set; }

    /// <summary>
    /// Unless a caller sets this parameter, Value uses the body2 typography.
    /// </summary>
    [Parameter]
    public Typo ValueTypo { get; set; } = Typo.body2;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Reduces to !HideIfValueNull || !string.IsNullOrEmpty(Value). With the flag set, an empty
        // string also hides the component, not only null.
        if (!HideIfValueNull || HideIfValueNull && !string.IsNullOrEmpty(Value))
        {
            // The sequence numbers from 0 to 14 must stay constant literals tied to their
            // positions, because Blazor diffs renders by them.
            __builder.OpenComponent<MudBlazor.MudStack>(0);
            __builder.AddAttribute(1, "Spacing", (int)2);
            __builder.AddAttribute(2, "Justify", (MudBlazor.Justify?)MudBlazor.Justify.FlexStart);
            __builder.AddAttribute(3, "AlignItems", (MudBlazor.AlignItems?)MudBlazor.AlignItems.Center);
            __builder.AddAttribute(4, "Row", true);
            __builder.AddAttribute(5, "ChildContent", (RenderFragment)((__builder2) =>
            {
                // Only a null Icon skips the icon; an empty string still renders a MudIcon.
                if (Icon != null)
                {
                    __builder2.OpenComponent<MudBlazor.MudIcon>(6);
                    __builder2.AddAttribute(7, "Size", IconSize);
                    __builder2.AddAttribute(8, "Icon", Icon);
                    __builder2.AddAttribute(9, "Title", Title);
                    __builder2.CloseComponent();
                }

                __builder2.OpenComponent<MudBlazor.MudText>(10);
                __builder2.AddAttribute(11, "Align", MudBlazor.Align.Start);
                __builder2.AddAttribute(12, "Typo", ValueTypo);
                __builder2.AddAttribute(13, "ChildContent", (RenderFragment)((__builder3) =>
                {

                    __builder3.AddContent(14, Value);
                }));

                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
