/*
 * Edits one vaccination record, its name and administration date, inside the shared
 * DynamicFormDialog wrapper. The inherited Title and Disabled, the cascaded dialog instance and
 * the current Value are passed down, and a reported change is written back into Value. The fields
 * edit the working instance that DynamicFormDialog passes into the content fragment, not Value
 * itself.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Profile.MedicalProfileElements;
using Velranex.Core.Views.Components.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.Profile.Dialogs
{
    public class VaccinationDialog : DynamicFormDialogBase
    {
        [CascadingParameter]
        MudDialogInstance MudDialog { get; set; }
        [Parameter]
        public Vaccination Value { get; set; }
        [Inject]
        private ILocalizationService localization { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DynamicFormDialog<Vaccination>>(0);
            builder.AddAttribute(1, "Title", Title);
            // A new empty Vaccination is built on each render and passed as DefaultValue.
            builder.AddAttribute(2, "DefaultValue", new Vaccination());
            builder.AddAttribute(3, "Disabled", Disabled);
            builder.AddAttribute(4, "MudDialog", MudDialog);
            builder.AddAttribute(5, "Value", Value);
            // Because the callback is created with this component as receiver, storing the value
            // also re-renders this dialog.
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<Vaccination>(this, value => { Value = value; }));
            // The fragment receives the working Vaccination from DynamicFormDialog, and both
            // fields below read and write that instance directly.
            builder.AddAttribute(7, "DialogContent", (RenderFragment<Vaccination>)(tempVaccination => contentBuilder =>
            {
                contentBuilder.OpenComponent<MudTextField<string>>(8);
                contentBuilder.AddAttribute(9, "ReadOnly", Disabled);
                contentBuilder.AddAttribute(10, "Class", "my-2");
                // When the form is read-only, the filled variant marks the field as not editable,
                // in addition to ReadOnly.
                contentBuilder.AddAttribute(11, "Variant", Disabled ? Variant.Filled : Variant.Outlined);
                contentBuilder.AddAttribute(12, "Margin", Margin.Dense);
                contentBuilder.AddAttribute(13, "Label", localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.Name));
                contentBuilder.AddAttribute(14, "Value", tempVaccination.Name);
                contentBuilder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { tempVaccination.Name = value; }));
                contentBuilder.CloseComponent();

                contentBuilder.OpenComponent<VelranexDateTimePicker>(17);
                // Date mode only, so the picker edits the calendar date.
                contentBuilder.AddAttribute(18, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
                contentBuilder.AddAttribute(19, "ReadOnly", Disabled);
                contentBuilder.AddAttribute(20, "Class", "my-2");
                contentBuilder.AddAttribute(21, "LabelText", localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.AdministrationDate));
                contentBuilder.AddAttribute(22, "DateValue", tempVaccination.Date);
                // The value is a nullable DateTime, so clearing the picker sets Date to null.
                contentBuilder.AddAttribute(23, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => { tempVaccination.Date = value; }));
                contentBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
