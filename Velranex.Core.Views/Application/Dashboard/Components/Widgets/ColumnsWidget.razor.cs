using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Widgets;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Threading.Tasks;

namespace Velranex.Core.Views.Application.Dashboard.Components.Widgets;

public partial class ColumnsWidget : UiElement, IWidget
{
    /// <summary>
    /// Cascaded by the enclosing WidgetContainer; the resize, close and configure handlers
    /// dereference it without a null check, so this widget must be rendered inside one.
    /// </summary>
    [CascadingParameter] WidgetContainer? _container { get; set; }

    /// <summary>
    /// Minimum height of the container
    /// </summary>
    private int _minSize { get; set; } = 300;
    /// <summary>
    /// Is the loader visible?
    /// </summary>
    private bool _loaderVisible { get; set; } = true;
    ChartOptions _options = new ChartOptions()
    {
        YAxisLines = true,
        YAxisTicks = 25,
        ChartPalette = new[] {"#87CEFA", "#FFA07A", "#7FFFD4", "#DB7093", "#FFA500", "#FFFF00" }
        
    }; 
    protected override async Task OnInitializedAsync()
    {
        // Set here rather than in the initializer because NFI comes from the base element and is
        // read at initialization time.
        _options.YAxisFormat = NFI.NativePositive0;
        await base.OnInitializedAsync();
    }
    /// <summary>
    /// When the container has resized
    /// </summary>
    /// <param name="newSize">The new size</param>
    public async Task OnResized(ResizeEventArgs newSize)
    {
        // Below the 300 pixel floor the container is switched to automatic height, so a drag to
        // 250 does not leave the chart cropped.
        if (newSize.Height < _minSize)
        {
            _container.Resize("auto");
        }
    }

    /// <summary>
    /// When the close button is clicked
    /// </summary>
    void OnCloseClick(MouseEventArgs eventArg)
    {
        _container.Remove(this);
    }

    /// <summary>
    /// When gearbox is clicked
    /// </summary>
    void OnConfigClick(MouseEventArgs eventArg)
    {
        _container.RunWidgetSpecificConfiguration(this);
    }

    /// <summary>
    /// For initing the widget
    /// </summary>
    public async Task InitAsync()
    {
        // Fixed one second pause before hiding the loader; it does not wait for any chart data.
        await Task.Delay(1000);
        _loaderVisible = false;
    }
}
