using Microsoft.AspNetCore.Components;
using Velranex.Core.Views.Components.Base;

namespace Velranex.Core.Views.Plugin
{
    /// <summary>
    /// A form field another module adds to a dialog editing T: the host draws FormFieldRenderer with
    /// (the edited model, read only) and sets RefreshData, which the field calls with the changed
    /// model.
    /// </summary>
    public abstract class UIDialogFormFieldPluginBase<T> : UiElement
    {
        public abstract RenderFragment<(T, bool)> FormFieldRenderer { get; }

        public EventCallback<T> RefreshData { get; set; }
    }
}
