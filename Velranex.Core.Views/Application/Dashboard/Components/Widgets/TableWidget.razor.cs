/*
 * Dashboard widget that shows user data and reacts to its host container. InitAsync hides the
 * loader after one second. When the widget gets shorter than _minSize (300), it asks the cascaded
 * WidgetContainer to size itself "auto". Close and configuration clicks are passed to that
 * container with the widget itself as the argument. UserModal collects the users into dialog
 * parameters and opens a UserModal dialog.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Widgets;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Collections.Generic;
using System.Threading.Tasks;
using SmartFormat;
using Velranex.Core.Helpers;

namespace Velranex.Core.Views.Application.Dashboard.Components.Widgets;

public partial class TableWidget : UiElement, IWidget
{
    [CascadingParameter] WidgetContainer? _container { get; set; }

    /// <summary>
    /// Minimum height of the container
    /// </summary>
    private int _minSize { get; set; } = 300;
    /// <summary>
    /// Is the loader visible?
    /// </summary>
    private bool _loaderVisible { get; set; } = true;

    LogOnUserModel _registeredUser = new();
    LogOnUserModel _seachedUser = new();

    private string _search = "";

    private string refresh = "lr-chart mud-ripple mud-ripple-icon";
    private string keyToteste = "TableWidget";
    string searcheId = "searchForm1";

    /// <summary>
    /// Waits a fixed 1000 ms before clearing _loaderVisible, so the loader stays up for at least
    /// one second after this call starts.
    /// </summary>
    public async Task InitAsync()
    {
        await Task.Delay(1000);
        _loaderVisible = false;
    }

    /// <summary>
    /// When the container has resized
    /// </summary>
    /// <param name="newSize">The new size</param>
    public async Task OnResized(ResizeEventArgs newSize)
    {
        // Example: with _minSize at 300, a height of 250 makes the container switch to "auto",
        // while a height of 300 or more leaves it alone.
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
    /// Joins name and surname with one space through SmartFormat, so Name "A" and Surname "B" give
    /// "A B".
    /// </summary>
    private string StageFormatString(LogOnUserModel item)
    {
        return Smart.Format("{0} {1}", item.Name, item.Surname);
    }



    private async Task UserModal()
    {
        var parameters = new Dictionary<string, object>();

        parameters.Add("User", _registeredUser);

        // The searched user is added only when the registered user has a non-null Username;
        // otherwise the dialog gets only the "User" parameter.
        if(_registeredUser.Username != null)
            parameters.Add("SeachedUser", _seachedUser);

        var title = $"<strong>{_localization.GetString("USER_DETAILS")}</strong>";
        // FromDictionary copies each dictionary entry into a new DialogParameters. The title wraps
        // the localized USER_DETAILS text in HTML strong tags, and the dialog can be maximized.
        var dialog = _dialogService.ShowAsync<UserModal>(title, new DialogParameters().FromDictionary(parameters), new DialogOptions { MaximizeButton = true });
    }
}
