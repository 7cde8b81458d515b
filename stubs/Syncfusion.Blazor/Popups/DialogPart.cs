// Part of the Syncfusion.Blazor stand-in (served by no registry): renders the current Header or
// Content of a DialogTemplates at its own render time, so the dialog shows the latest fragments.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Popups;

internal sealed class DialogPart : ComponentBase
{
    [Parameter] public DialogTemplates Owner { get; set; }
    [Parameter] public bool Header { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var fragment = Header ? Owner?.Header : Owner?.Content;
        if (fragment != null)
            builder.AddContent(0, fragment);
    }
}
