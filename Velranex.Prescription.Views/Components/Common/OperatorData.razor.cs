/*
 * Renders a Submitter's ten string properties as a responsive grid of MudBlazor text fields, each
 * labelled with a localized string and writing edits straight back into the bound Submitter.
 * BuildRenderTree opens one MudGrid and calls AddTextFieldItem once per property, passing a label
 * expression, the current value and a setter lambda. The ReadOnly parameter switches every field
 * between an editable outlined style and a filled read-only style.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Linq.Expressions;

namespace Velranex.Prescription.Views.Components.Common;

/// <summary>
/// Class <see cref="OperatorData"/>.
/// </summary>
public class OperatorData : ComponentBase
{
    private const string fieldInputElementClass = "d-flex align-content-center align-center mt-2";
    private const string mudCardHeader = "d-flex pa-2 align-items-center mud-theme-primary";

    [Inject]
    private ILocalizationService localizationService { get; set; }

    [Parameter]
    public Submitter Data { get; set; }

    [Parameter]
    public bool ReadOnly { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // With no Data the component renders nothing at all, not even an empty grid.
        if (Data != null)
        {
            __builder.OpenComponent<MudGrid>(0);
            __builder.AddAttribute(1, "Class", "mt-3");
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
            {
                // Each call uses four sequence numbers, sequence through sequence+3. The steps of
                // 12 keep each field's range separate and the same on every render, which Blazor's
                // diffing relies on to match old and new frames.
                AddTextFieldItem(grid, 3, x => x.CommonOperation.OperationData.EesztId, Data.EesztId, value => Data.EesztId = value);
                AddTextFieldItem(grid, 15, x => x.CommonOperation.OperationData.EnkkId, Data.EnkkId, value => Data.EnkkId = value);
                AddTextFieldItem(grid, 27, x => x.CommonOperation.OperationData.EesztUsername, Data.EesztUsername, value => Data.EesztUsername = value);
                AddTextFieldItem(grid, 39, x => x.CommonOperation.OperationData.FullName, Data.FullName, value => Data.FullName = value);
                AddTextFieldItem(grid, 51, x => x.CommonOperation.OperationData.OrganizationEesztId, Data.OrganizationEesztId, value => Data.OrganizationEesztId = value);
                AddTextFieldItem(grid, 63, x => x.CommonOperation.OperationData.OrganizationNnkId, Data.OrganizationNnkId, value => Data.OrganizationNnkId = value);
                AddTextFieldItem(grid, 75, x => x.CommonOperation.OperationData.OrganizationName, Data.OrganizationName, value => Data.OrganizationName = value);
                AddTextFieldItem(grid, 87, x => x.CommonOperation.OperationData.OrganizationUnitEesztId, Data.OrganizationUnitEesztId, value => Data.OrganizationUnitEesztId = value);
                AddTextFieldItem(grid, 99, x => x.CommonOperation.OperationData.OrganizationUnitNnkId, Data.OrganizationUnitNnkId, value => Data.OrganizationUnitNnkId = value);
                AddTextFieldItem(grid, 111, x => x.CommonOperation.OperationData.OrganizationUnitName, Data.OrganizationUnitName, value => Data.OrganizationUnitName = value);
            }));
            __builder.CloseComponent();
        }
    }

    /// <summary>
    /// The expression is never evaluated against a model instance. It only tells the localization
    /// service which string to return for the field label.
    /// </summary>
    private void AddTextFieldItem(RenderTreeBuilder builder, int sequence, Expression<Func<PrescriptionLanguageModel, string>> labelExpression, string value, Action<string> valueChanged)
    {
        builder.OpenComponent<MudItem>(sequence);
        // On MudBlazor's 12-column grid, each item spans the full width on extra-small screens and
        // half the width, two per row, from small screens up.
        builder.AddAttribute(sequence + 1, "xs", 12);
        builder.AddAttribute(sequence + 2, "sm", 6);
        builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(item =>
        {
            // Numbering restarts at 0 here because this content is built in its own nested
            // fragment.
            item.OpenComponent<MudTextField<string>>(0);
            item.AddAttribute(1, "Label", localizationService.GetString<PrescriptionLanguageModel>(labelExpression));
            item.AddAttribute(2, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
            item.AddAttribute(3, "Margin", Margin.Dense);
            item.AddAttribute(4, "ReadOnly", ReadOnly);
            item.AddAttribute(5, "Value", value);
            // The callback's receiver is this component, so after the setter updates Data this
            // component re-renders and the field receives the new value.
            item.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
