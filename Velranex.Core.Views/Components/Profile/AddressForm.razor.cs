using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Core.Validators.User.Profile;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Core.Views.Helpers.Converters;

namespace Velranex.Core.Views.Components.Profile;

public partial class AddressForm
{
    /// <summary>
    /// Built in OnInitialized from the localization service, so it stays null until the component
    /// initializes.
    /// </summary>
    private AddressValidator addressVaidator;

    [Parameter]
    public EventCallback<string[]> ErrorsChanged { get; set; }

    [Parameter]
    public Address Address { get; set; }

    [Parameter]
    public bool ReadOnly { get; set; }

    [Parameter]
    public string FieldInputElementClass { get; set; } = string.Empty;

    [Parameter]
    public string FieldElementLabelClass { get; set; } = string.Empty;

    [Parameter]
    public string FieldIconElementClass { get; set; } = string.Empty;

    /// <summary>
    /// Starts as an empty array, so it is not null unless a parent passes null.
    /// </summary>
    [Parameter]
    public string[] Errors { get; set; } = new string[0];

    protected override void OnInitialized()
    {
        addressVaidator = new(localization);

        base.OnInitialized();
    }

    /// <summary>
    /// Stores the errors on this component first, then raises ErrorsChanged so a parent bound to
    /// Errors receives the same array.
    /// </summary>
    private async Task OnErrorsChanged(string[] errors)
    {
        Errors = errors;

        await ErrorsChanged.InvokeAsync(errors);
    }
}
