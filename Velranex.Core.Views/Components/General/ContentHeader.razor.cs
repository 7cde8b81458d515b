/*
 * Code-behind for a header bar that adds fixed theme and padding classes to the caller's Class and
 * passes a close-button click on to the parent through CloseClick.
 */
using Velranex.Core.Interfaces.Services;
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Components.General;

public partial class ContentHeader
{
    [Inject]
    private ILocalizationService localization { get; set; }
    private const string headerStyleClass = "mud-theme-primary py-3 px-5";
    [Parameter]
    public string HeaderText { get; set; }
    [Parameter]
    public string Class { get; set; }
    [Parameter]
    public string Icon { get; set; }
    [Parameter]
    public bool ShowCloseButton { get; set; }
    [Parameter]
    public EventCallback CloseClick { get; set; }
    protected override void OnInitialized()
    {
        // For example, "mb-2" becomes "mb-2 mud-theme-primary py-3 px-5". If Class is null, the
        // result is the style string with a leading space.
        Class = Class + " " + headerStyleClass;
        base.OnInitialized();
    }
    private async Task OnCloseClick()
    {
        await CloseClick.InvokeAsync();
    }
}
