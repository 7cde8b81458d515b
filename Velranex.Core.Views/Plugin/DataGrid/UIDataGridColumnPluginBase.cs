using Microsoft.AspNetCore.Components;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;

namespace Velranex.Core.Views.Plugin.DataGrid
{
    /// <summary>
    /// A column another module adds to a data grid of T: the host puts GridColumnRenderer among its
    /// DataGridColumns, which draws the plugin's title and cells when the plugin's UI setting is
    /// present in the current scope.
    /// </summary>
    public abstract class UIDataGridColumnPluginBase<T> : UiElement
    {
        protected abstract string ColumnTitle { get; }

        protected abstract RenderFragment<T> ColumnDisplayTemplate { get; }

        public RenderFragment GridColumnRenderer => builder =>
        {
            if (!RenderInCurrentScope)
                return;

            builder.OpenComponent<DataGridPluginColumn<T>>(0);
            builder.AddAttribute(1, nameof(DataGridPluginColumn<T>.ColumnTitle), ColumnTitle);
            builder.AddAttribute(2, nameof(DataGridPluginColumn<T>.DisplayTemplate), ColumnDisplayTemplate);
            builder.CloseComponent();
        };
    }
}
