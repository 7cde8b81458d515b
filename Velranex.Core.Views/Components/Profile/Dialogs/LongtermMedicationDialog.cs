/*
 * A Blazor dialog, built by hand with RenderTreeBuilder, for editing one long-term medication
 * entry of a medical profile. It wraps the generic DynamicFormDialog and hands it the bound Value
 * plus a content template. That template receives the entry being edited and renders an
 * autocomplete over base medicines, name and dose text fields, and start and end date pickers. The
 * autocomplete gets its suggestions from Search, and picking one runs selectBaseMedicine, which
 * writes the chosen medicine's id and localized name into the entry. Changes the form dialog
 * reports come back through ValueChanged into Value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Velranex.Core.Models.Bases;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Profile.MedicalProfileElements;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.Core.Views.Components.Profile.Dialogs;

public class LongtermMedicationDialog : DynamicFormDialogBase
{
	/// <summary>
	/// The base medicine shown in the autocomplete. It lives on the component, not on the entry,
	/// and only selectBaseMedicine assigns it, so it keeps its value across renders.
	/// </summary>
	private Velranex.Core.Models.Bases.Medicine selectedBaseMedicine;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Blazor's diffing matches elements by these sequence numbers, so each call site must keep
		// its constant number; gaps in the numbering are harmless.
		builder.OpenComponent<DynamicFormDialog<Velranex.Core.Models.User.Profile.MedicalProfileElements.Medicine>>(0);
		builder.AddAttribute(1, "Title", Title);
		// A new empty Medicine is created on every render and offered to the form dialog as its
		// default entry.
		builder.AddAttribute(2, "DefaultValue", new Velranex.Core.Models.User.Profile.MedicalProfileElements.Medicine());
		builder.AddAttribute(3, "Disabled", Disabled);
		builder.AddAttribute(4, "MudDialog", MudDialog);
		builder.AddAttribute(5, "Value", Value);
		// Writing the new entry into Value keeps this component's parameter in step with what the
		// form dialog holds.
		builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<Velranex.Core.Models.User.Profile.MedicalProfileElements.Medicine>(this, newValue => Value = newValue));
		// The template parameter is the entry the form dialog supplies; every field below reads
		// from and writes straight into that object.
		builder.AddAttribute(7, "DialogContent", (RenderFragment<Velranex.Core.Models.User.Profile.MedicalProfileElements.Medicine>)(tempLongtermMedication => contentBuilder =>
		{
			contentBuilder.OpenComponent<MudAutocomplete<Velranex.Core.Models.Bases.Medicine>>(8);
			contentBuilder.AddAttribute(9, "ReadOnly", Disabled);
			contentBuilder.AddAttribute(10, "Class", "my-2");
			contentBuilder.AddAttribute(11, "Variant", Disabled ? Variant.Filled : Variant.Outlined);
			contentBuilder.AddAttribute(12, "Margin", Margin.Dense);
			contentBuilder.AddAttribute(13, "Label", localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.MedicineSelect));
			contentBuilder.AddAttribute(14, "Value", selectedBaseMedicine);
			// The entry is passed along with the selection so the handler can copy the medicine's
			// id and name into it.
			contentBuilder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<Velranex.Core.Models.Bases.Medicine>(this, args => selectBaseMedicine(args, tempLongtermMedication)));
			// ToStringFunc and the item template both show the localized name, so list items and
			// the coerced input text look the same.
			contentBuilder.AddAttribute(16, "ToStringFunc", new Func<Velranex.Core.Models.Bases.Medicine, string>(e => localization.GetString(e.Name)));
			// MudAutocomplete calls Search with the typed text and a cancellation token; Search
			// itself never checks the token.
			contentBuilder.AddAttribute(17, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<Velranex.Core.Models.Bases.Medicine>>>(Search));
			contentBuilder.AddAttribute(18, "CoerceText", true);
			contentBuilder.AddAttribute(19, "ItemTemplate", (RenderFragment<Velranex.Core.Models.Bases.Medicine>)(e => itemBuilder =>
			{
				itemBuilder.OpenComponent<MudText>(20);
				itemBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(textBuilder =>
				{
					textBuilder.AddContent(22, localization.GetString(e.Name));
				}));
				itemBuilder.CloseComponent();
			}));
			contentBuilder.CloseComponent();

			contentBuilder.OpenComponent<MudTextField<string>>(24);
			contentBuilder.AddAttribute(25, "ReadOnly", Disabled);
			contentBuilder.AddAttribute(26, "Class", "my-2");
			contentBuilder.AddAttribute(27, "Variant", Disabled ? Variant.Filled : Variant.Outlined);
			contentBuilder.AddAttribute(28, "Margin", Margin.Dense);
			contentBuilder.AddAttribute(29, "Label", localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.Name));
			// This field is overwritten whenever a base medicine is picked, but it can still be
			// edited by hand afterwards.
			contentBuilder.AddAttribute(30, "Value", tempLongtermMedication.Name);
			contentBuilder.AddAttribute(31, "ValueChanged", EventCallback.Factory.Create<string>(this, newValue => tempLongtermMedication.Name = newValue));
			contentBuilder.CloseComponent();

			contentBuilder.OpenComponent<MudTextField<string>>(33);
			contentBuilder.AddAttribute(34, "ReadOnly", Disabled);
			contentBuilder.AddAttribute(35, "Class", "my-2");
			contentBuilder.AddAttribute(36, "Variant", Disabled ? Variant.Filled : Variant.Outlined);
			contentBuilder.AddAttribute(37, "Margin", Margin.Dense);
			contentBuilder.AddAttribute(38, "Label", localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.Dose));
			contentBuilder.AddAttribute(39, "Value", tempLongtermMedication.Dose);
			contentBuilder.AddAttribute(40, "ValueChanged", EventCallback.Factory.Create<string>(this, newValue => tempLongtermMedication.Dose = newValue));
			contentBuilder.CloseComponent();

			contentBuilder.OpenComponent<VelranexDateTimePicker>(42);
			contentBuilder.AddAttribute(43, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
			contentBuilder.AddAttribute(44, "ReadOnly", Disabled);
			contentBuilder.AddAttribute(45, "Class", "my-2");
			contentBuilder.AddAttribute(46, "LabelText", localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.MedicationStartDate));
			contentBuilder.AddAttribute(47, "DateValue", tempLongtermMedication.StartDate);
			// The picker reports a nullable DateTime, so clearing it stores null as the start
			// date.
			contentBuilder.AddAttribute(48, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, newValue => tempLongtermMedication.StartDate = newValue));
			contentBuilder.CloseComponent();

			contentBuilder.OpenComponent<VelranexDateTimePicker>(50);
			contentBuilder.AddAttribute(51, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
			contentBuilder.AddAttribute(52, "ReadOnly", Disabled);
			contentBuilder.AddAttribute(53, "Class", "my-2");
			contentBuilder.AddAttribute(54, "LabelText", localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.MediccationEndDate));
			contentBuilder.AddAttribute(55, "DateValue", tempLongtermMedication.EndDate);
			contentBuilder.AddAttribute(56, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, newValue => tempLongtermMedication.EndDate = newValue));
			contentBuilder.CloseComponent();
		}));
		builder.CloseComponent();
	}

	[CascadingParameter]
	private MudBlazor.MudDialogInstance MudDialog { get; set; }

	[Parameter]
	public Velranex.Core.Models.User.Profile.MedicalProfileElements.Medicine Value { get; set; }

	/// <summary>
	/// Search caps every query at 100 results. Null or empty text adds no filter, so the first 100
	/// base medicines come back. For typed text the filter key is "Name." plus the chosen
	/// language's two-letter code, for example "Name.en" for English, matched with Contains.
	/// </summary>
	private async Task<IEnumerable<Velranex.Core.Models.Bases.Medicine>> Search(string value, CancellationToken token)
	{
		var query = new Velranex.Core.Models.Technical.Query.QueryObject().AddLimit(100);

		if (!string.IsNullOrEmpty(value))
		{
			query.AddFilter("Name." + localization.ChoseLanguage().TwoLetterISOLanguageName, value, Velranex.Core.Models.Technical.Query.FilterType.Contains);
		}

		return await baseService.GetBase<Velranex.Core.Models.Bases.Medicine>(query);
	}

	/// <summary>
	/// A null selection, as when the autocomplete is cleared, only resets selectedBaseMedicine. The
	/// entry keeps its earlier MedicineId and Name.
	/// </summary>
	private void selectBaseMedicine(Velranex.Core.Models.Bases.Medicine selectedValue, Velranex.Core.Models.User.Profile.MedicalProfileElements.Medicine tempLongtermMedication)
	{
		selectedBaseMedicine = selectedValue;

		if (selectedValue is not null)
		{
			tempLongtermMedication.MedicineId = selectedValue.EntryId;
			tempLongtermMedication.Name = localization.GetString(selectedValue.Name);
		}
	}

	[Inject]
	PopupService popupService { get; set; }

	[Inject]
	Velranex.Core.Interfaces.Services.IBaseService baseService { get; set; }

	/// <summary>
	/// Localization supplies the field labels, the medicine names, and the language code used by
	/// Search.
	/// </summary>
	[Inject]
	Velranex.Core.Interfaces.Services.ILocalizationService localization { get; set; }
}
