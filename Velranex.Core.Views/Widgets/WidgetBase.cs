/*
 * Abstract widget base that registers itself with the WidgetContainer cascaded from an ancestor
 * when it initializes.
 */
using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Widgets;
public abstract class WidgetBase : UiElement
{
    [CascadingParameter]
    protected WidgetContainer Parent { get; set; } = null!;

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Registration runs after base initialization.
        Parent.RegisterWidgetInstance(this);
    }
}
