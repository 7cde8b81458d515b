using Velranex.Communication.Models;
using Velranex.Communication.Shared;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.Components.General.DynamicInput;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Collections.Generic;
using System.Linq;
using InputType = Velranex.Communication.Shared.InputType;

namespace Velranex.Communication.Views.Components.SendNotification.Steps;

/// <summary>
/// Represents a component for a step in a process to add manual parameters values.
/// </summary>
public class AddManualParametersValuesStep : ComponentBase
{
    #region Inyected services

    /// <summary>
    /// Gets or sets the localization service used to retrieve string resources.
    /// </summary>
    [Inject] private ILocalizationService localization { get; set; }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the template with the manual values that need to be completed.
    /// </summary>
    [Parameter, EditorRequired]
    public NotificationTemplateModel Template { get; set; }

    /// <summary>
    /// Gets or sets the manual parameters dictionary with their values if they have one.
    /// </summary>
    [Parameter]
    public Dictionary<string, object> ManualParameters { get; set; }

    /// <summary>
    /// Gets or sets the event callback for when the manual parameters values change.
    /// </summary>
    [Parameter]
    public EventCallback<Dictionary<string, object>> ManualParametersChanged { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Builds an input for each manual parameter of the template.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing is rendered until the dictionary exists, because the indexers below would throw
        // without it; OnInitialized fills it whenever the template has manual parameters.
        if (ManualParameters is null) return;

        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(gridBuilder =>
        {
            foreach (var item in Template.ManualParameters)
            {
                gridBuilder.OpenComponent<MudItem>(2);
                gridBuilder.AddAttribute(3, "xs", 12);
                gridBuilder.AddAttribute(4, "sm", 6);
                gridBuilder.AddAttribute(5, "md", 4);
                gridBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    if (item.Value.Type == InputType.Text)
                    {
                        itemBuilder.OpenComponent<DynamicInput>(7);
                        itemBuilder.AddAttribute(8, "Label", item.Key + " - " + localization.GetString(item.Value.Name));
                        itemBuilder.AddAttribute(9, "HelperText", localization.GetStringOrDefault(item.Value.Description, ""));
                        // The indexer assumes every template key is present in ManualParameters; a
                        // dictionary passed in without one of the keys throws here.
                        itemBuilder.AddAttribute(10, "Value", ManualParameters[item.Key]);
                        itemBuilder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<object>(this, x => ChangeValue(item.Key, x)));
                        itemBuilder.AddAttribute(12, "InputType", item.Value.VariableType);
                        itemBuilder.AddAttribute(13, "Variant", Variant.Outlined);
                        itemBuilder.CloseComponent();
                    }

                    // A select parameter with null options renders an empty grid cell, and so does
                    // any type other than Text or DropDown.
                    if (item.Value.Type == InputType.DropDown && (Dictionary<object, LocalizedString>)item.Value.Options is not null)
                    {
                        itemBuilder.OpenComponent<MudSelect<object>>(14);
                        itemBuilder.AddAttribute(15, "Label", item.Key + " - " + localization.GetString(item.Value.Name));
                        itemBuilder.AddAttribute(16, "HelperText", localization.GetStringOrDefault(item.Value.Description, ""));
                        itemBuilder.AddAttribute(17, "Variant", Variant.Outlined);
                        itemBuilder.AddAttribute(18, "Margin", Margin.Dense);
                        itemBuilder.AddAttribute(19, "Value", ManualParameters[item.Key]);
                        itemBuilder.AddAttribute(20, "ValueChanged", EventCallback.Factory.Create<object>(this, x => ChangeValue(item.Key, x)));
                        itemBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(selectBuilder =>
                        {
                            // Each option key becomes the stored value, and its localized string
                            // is what the user sees.
                            foreach (var option in (Dictionary<object, LocalizedString>)item.Value.Options)
                            {
                                selectBuilder.OpenComponent<MudSelectItem<object>>(22);
                                selectBuilder.AddAttribute(23, "Value", option.Key);
                                selectBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(optionBuilder =>
                                {
                                    optionBuilder.AddContent(25, localization.GetString(option.Value));
                                }));
                                selectBuilder.CloseComponent();
                            }
                        }));
                        itemBuilder.CloseComponent();
                    }
                }));
                gridBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Executed when the component is initialized.
    /// </summary>
    protected override void OnInitialized()
    {
        // A dictionary the parent already supplied is kept as it is, so values entered earlier
        // survive when the step is shown again.
        if (Template.ManualParameters.Any())
        {
            if (ManualParameters is null)
            {
                // Every template key starts with a null value, so the indexers used while
                // rendering always find an entry.
                ManualParameters = Template.ManualParameters
                    .Select(x => new KeyValuePair<string, object>(x.Key, null))
                    .ToDictionary(x => x.Key, x => x.Value);
                // The callback is not awaited; the parent gets the new dictionary while
                // initialization carries on without waiting.
                ManualParametersChanged.InvokeAsync(ManualParameters);
            }
        }
        else
        {
            // When the template has no manual parameters, the parent's dictionary is reset to null
            // even if one was supplied, and nothing is rendered.
            ManualParameters = null;
            ManualParametersChanged.InvokeAsync(ManualParameters);
        }
    }

    /// <summary>
    /// Changes the value of the current parameter.
    /// </summary>
    /// <param name="key">The parameter's key.</param>
    /// <param name="value">The parameter value.</param>
    private void ChangeValue(string key, object value)
    {
        // An empty string is stored as null, so a cleared input looks the same as one that was
        // never filled.
        ManualParameters[key] = value is string && (string)value == string.Empty ? null : value;
        // The same dictionary instance is passed back each time, so the parent sees the change
        // through a shared reference.
        ManualParametersChanged.InvokeAsync(ManualParameters);
    }

    #endregion
}
