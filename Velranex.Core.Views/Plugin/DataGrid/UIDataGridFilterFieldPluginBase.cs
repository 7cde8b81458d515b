using Microsoft.AspNetCore.Components;
using Velranex.Core.Views.Components.Base;

namespace Velranex.Core.Views.Plugin.DataGrid
{
    /// <summary>
    /// A filter field another module adds to a data grid of T: the host draws FilterFieldRenderer
    /// with the selected id and sets SelectElementIdChanged, which the field calls with the newly
    /// selected id (null when cleared).
    /// </summary>
    public abstract class UIDataGridFilterFieldPluginBase<T> : UiElement
    {
        public abstract RenderFragment<int?> FilterFieldRenderer { get; }

        public EventCallback<int?> SelectElementIdChanged { get; set; }
    }
}
