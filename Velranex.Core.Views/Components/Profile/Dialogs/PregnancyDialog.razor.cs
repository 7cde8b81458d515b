/*
 * Shows a MudBlazor dialog for recording one pregnancy by passing a DynamicFormDialog the current
 * Value, a fresh default instance and a content fragment. The fragment draws a text field for the
 * outcome and a date picker for the date, each writing its changes straight into the object handed
 * to DialogContent, while the outer ValueChanged callback replaces Value. No validator is passed
 * and the cascaded dialog's options are not changed here.
 */
using System;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Profile.MedicalProfileElements;
using Velranex.Core.Views.Components.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.Profile.Dialogs;

public class PregnancyDialog : DynamicFormDialogBase
{
    #region Private Properties

    /// <summary>
    /// A MudDialog instance manages the local MudDialog UI.
    /// </summary>
    [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = default!;

    /// <summary>
    /// Localization service injection.
    /// </summary>
    [Inject] private ILocalizationService localization { get; set; } = null!;

    #endregion

    #region Public Properties

    /// <summary>
    /// The value that the user has provided from interactions with the corresponding Dialog component.
    /// </summary>
    /// <remarks>
    /// A <see cref="Pregnancy"/> type.
    /// </remarks>
    [Parameter] public Pregnancy Value { get; set; } = default!;

    #endregion

    #region Protected Methods

    /// <summary>
    /// Renders the dialog with the pregnancy outcome and date fields.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DynamicFormDialog<Pregnancy>>(0);
        builder.AddAttribute(1, "Title", Title);
        // No Validator attribute is set, and a new empty Pregnancy is created on every render.
        builder.AddAttribute(2, "DefaultValue", new Pregnancy());
        builder.AddAttribute(3, "Disabled", Disabled);
        builder.AddAttribute(4, "MudDialog", MudDialog);
        builder.AddAttribute(5, "Value", Value);
        // Replaces Value when the inner dialog reports a change; a later parent render that passes
        // Value again overrides it.
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<Pregnancy>(this, value => Value = value));
        builder.AddAttribute(7, "DialogContent", new RenderFragment<Pregnancy>(DialogContent));
        builder.CloseComponent();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Builds the form content for the edited copy of the pregnancy.
    /// </summary>
    private RenderFragment DialogContent(Pregnancy tempPregnancy) => builder =>
    {
        // Both controls share one sequence space in this fragment, so the numbers run from 0 to 14
        // without reuse.
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddAttribute(1, "Disabled", Disabled);
        builder.AddAttribute(2, "Class", "my-2");
        // The filled look marks the disabled state, the outlined look the editable one.
        builder.AddAttribute(3, "Variant", Disabled ? Variant.Filled : Variant.Outlined);
        builder.AddAttribute(4, "Margin", Margin.Dense);
        builder.AddAttribute(5, "Label", localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.Outcome));
        builder.AddAttribute(6, "Value", tempPregnancy.Outcome);
        builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, value => tempPregnancy.Outcome = value));
        builder.CloseComponent();

        builder.OpenComponent<VelranexDateTimePicker>(8);
        builder.AddAttribute(9, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
        // The picker takes ReadOnly rather than Disabled, fed from the same flag.
        builder.AddAttribute(10, "ReadOnly", Disabled);
        builder.AddAttribute(11, "Class", "my-2");
        builder.AddAttribute(12, "LabelText", localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.Date));
        builder.AddAttribute(13, "DateValue", tempPregnancy.Date);
        // The callback takes DateTime?, matching the nullable Date it writes into.
        builder.AddAttribute(14, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => tempPregnancy.Date = value));
        builder.CloseComponent();
    };

    #endregion
}
