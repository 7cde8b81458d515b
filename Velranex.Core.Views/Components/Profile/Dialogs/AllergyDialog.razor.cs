/*
 * Renders the allergy add/edit dialog by passing the shared DynamicFormDialog<Allergy> the title,
 * disabled flag and dialog instance, plus a content template with two fields. The template is
 * called with an Allergy from that dialog and binds a name text field and a date picker straight
 * to it, so edits land on that object. Value comes in as a parameter and is replaced whenever the
 * dialog raises ValueChanged. Disabled sets both the fields' read-only state and their styling.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Profile.MedicalProfileElements;
using Velranex.Core.Views.Components.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.Profile.Dialogs;

public class AllergyDialog : DynamicFormDialogBase
{
    [Inject]
    private ILocalizationService localization { get; set; }

    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }

    [Parameter] public Allergy Value { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DynamicFormDialog<Allergy>>(0);
        builder.AddAttribute(1, "Title", Title);
        builder.AddAttribute(2, "Disabled", Disabled);
        builder.AddAttribute(3, "MudDialog", MudDialog);
        // A new empty Allergy is created on every render and given to the dialog as its default.
        builder.AddAttribute(4, "DefaultValue", new Allergy());
        builder.AddAttribute(5, "Value", Value);
        // Keeps Value in step with the dialog: each ValueChanged it raises overwrites this
        // component's Value.
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<Allergy>(this, value => Value = value));
        builder.AddAttribute(7, "DialogContent", (RenderFragment<Allergy>)(tempAllergy => contentBuilder =>
        {
            contentBuilder.OpenComponent<MudTextField<string>>(8);
            contentBuilder.AddAttribute(9, "ReadOnly", Disabled);
            contentBuilder.AddAttribute(10, "Class", "my-2");
            // Read-only fields use the filled look, and editable ones use the outlined look.
            contentBuilder.AddAttribute(11, "Variant", Disabled ? Variant.Filled : Variant.Outlined);
            contentBuilder.AddAttribute(12, "Margin", Margin.Dense);
            contentBuilder.AddAttribute(13, "Label", localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.Name));
            contentBuilder.AddAttribute(14, "Value", tempAllergy.Name);
            contentBuilder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<string>(this, value => tempAllergy.Name = value));
            contentBuilder.CloseComponent();

            contentBuilder.OpenComponent<VelranexDateTimePicker>(17);
            contentBuilder.AddAttribute(18, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
            contentBuilder.AddAttribute(19, "ReadOnly", Disabled);
            contentBuilder.AddAttribute(20, "Class", "my-2");
            contentBuilder.AddAttribute(21, "LabelText", localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.DetectionDate));
            contentBuilder.AddAttribute(22, "DateValue", tempAllergy.IdentificationDate);
            // The picker reports a DateTime?, so a cleared date is stored as null.
            contentBuilder.AddAttribute(23, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => tempAllergy.IdentificationDate = value));
            contentBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
