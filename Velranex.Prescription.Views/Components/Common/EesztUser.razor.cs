/*
 * Renders a card holding a grid of six text fields, one for each name and identifier property of
 * the bound Data object. Each field is built by AddUserField, which looks up its label through the
 * localization service and writes edits straight back to Data through a setter lambda. The
 * ReadOnly parameter applies to all six fields together: it switches them between an editable
 * outlined look and a read-only filled look.
 */
using System.Linq.Expressions;
using Velranex.Core.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp.Eeszt;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Common;

public class EesztUser : ComponentBase
{
    #region Private constants

    private const string fieldInputElementClass = "d-flex align-content-center align-center mt-2";
    private const string mudCardHeader = "d-flex pa-2 align-items-center mud-theme-primary";

    #endregion

    #region Injections

    [Inject] private ILocalizationService localizationService { get; set; } = default!;

    #endregion

    #region Public parameters

    /// <summary>
    /// Must be set before the first render, because BuildRenderTree reads and writes its properties
    /// directly.
    /// </summary>
    [Parameter]
    public Velranex.Prescription.Models.Mdp.Eeszt.EesztUser Data { get; set; } = null!;

    /// <summary>
    /// When true, every field is read-only and drawn in the filled variant.
    /// </summary>
    [Parameter]
    public bool ReadOnly { get; set; } = false;

    #endregion

    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(0);
        builder.AddAttribute(1, "Class", "mt-3");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<MudCardContent>(3);
            cardBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<MudGrid>(5);
                contentBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(gridBuilder =>
                {
                    // Each field takes the sequence numbers from its start value up to start + 3.
                    // Starts spaced 12 apart leave gaps, so the six fields never share a sequence
                    // number.
                    AddUserField(gridBuilder, 7, x => x.CommonOperation.EesztUserPage.UserName,
                                 Data.UserName, value => Data.UserName = value);
                    AddUserField(gridBuilder, 19, x => x.CommonOperation.EesztUserPage.UserId,
                                 Data.UserId, value => Data.UserId = value);
                    AddUserField(gridBuilder, 31, x => x.CommonOperation.EesztUserPage.OrganizationId,
                                 Data.OrganizationId, value => Data.OrganizationId = value);
                    AddUserField(gridBuilder, 43, x => x.CommonOperation.EesztUserPage.OrganizationName,
                                 Data.OrganizationName, value => Data.OrganizationName = value);
                    AddUserField(gridBuilder, 55, x => x.CommonOperation.EesztUserPage.OrganizationUnitId,
                                 Data.OrganizationUnitId, value => Data.OrganizationUnitId = value);
                    AddUserField(gridBuilder, 67, x => x.CommonOperation.EesztUserPage.OrganizationUnitName,
                                 Data.OrganizationUnitName, value => Data.OrganizationUnitName = value);
                }));
                contentBuilder.CloseComponent();
            }));
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds one half-width grid cell (full width on extra-small screens) with a text field inside
    /// it. The label expression selects a string from the language model, and the localization
    /// service resolves it.
    /// </summary>
    private void AddUserField(RenderTreeBuilder builder, int sequence,
                              Expression<Func<PrescriptionLanguageModel, string>> label,
                              string value, Action<string> valueChanged)
    {
        builder.OpenComponent<MudItem>(sequence);
        builder.AddAttribute(sequence + 1, "xs", 12);
        builder.AddAttribute(sequence + 2, "sm", 6);
        builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            // Sequence numbers start again at 0 here because this child-content fragment has its
            // own sequence space, separate from the caller's.
            itemBuilder.OpenComponent<MudTextField<string>>(0);
            itemBuilder.AddAttribute(1, "Label", localizationService.GetString<PrescriptionLanguageModel>(label));
            itemBuilder.AddAttribute(2, "Margin", Margin.Dense);
            itemBuilder.AddAttribute(3, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
            itemBuilder.AddAttribute(4, "ReadOnly", ReadOnly);
            itemBuilder.AddAttribute(5, "Value", value);
            // The callback is created with this component as receiver, so the component re-renders
            // after valueChanged has stored the new text in Data.
            itemBuilder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    #endregion
}
