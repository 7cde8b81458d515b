using Microsoft.AspNetCore.Components;
using Velranex.Core.Views.Components.Base;

namespace Velranex.Core.Views.Plugin.DataGrid
{
    /// <summary>
    /// A row action another module adds to a data grid of T: the host draws GridActionRenderer for
    /// each row among its own actions, and sets AfterRun to reload the grid once the action has run.
    /// </summary>
    public abstract class UIDataGridActionPluginBase<T> : UiElement
    {
        public abstract RenderFragment<T> GridActionRenderer { get; }

        public EventCallback? AfterRun { get; set; }
    }
}
