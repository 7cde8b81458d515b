/*
 * Shows a MudBlazor dialog for entering an organization and its unit by handing a
 * DynamicFormDialog the current Value, a fresh default instance, a validator and a content
 * fragment. OnInitialized adjusts the cascaded dialog's options and builds the validator, which
 * the first render then passes on. DialogContent draws a header and a MudForm with nine text
 * fields, each laid out by AddTextField, and captures that form so OnAfterRender can validate it
 * after every render. Edits flow back through callbacks: each field writes into the object handed
 * to DialogContent, and the outer ValueChanged callback replaces Value.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Profile.EesztElements;
using Velranex.Core.Validators.User.Profile.Eeszt;
using Velranex.Core.Views.Components.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.Profile.Dialogs;

public class OrganizationUnitDialog : DynamicFormDialogBase
{
    #region Private Properties

    /// <summary>
    /// A MudDialog instance manages the local MudDialog UI.
    /// </summary>
    [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = default!;

    #endregion

    #region Public Properties

    /// <summary>
    /// The value that the user has provided from interactions with the corresponding Dialog component.
    /// </summary>
    /// <remarks>
    /// A <see cref="EesztOrganizationAndUnit"/> type.
    /// </remarks>
    [Parameter] public EesztOrganizationAndUnit Value { get; set; } = default!;

    #endregion
    #region Protected Methods

    /// <summary>
    /// Renders the dialog with the organization and unit form.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Attributes are matched by name as strings, so each must match a parameter of
        // DynamicFormDialog; Title and Disabled are not declared in this class and so come from
        // DynamicFormDialogBase.
        builder.OpenComponent<DynamicFormDialog<EesztOrganizationAndUnit>>(0);
        // The validator is created in OnInitialized, which Blazor runs before the first
        // BuildRenderTree, so it is already set when it is passed here.
        builder.AddAttribute(1, "Validator", eesztOrganizationAndUnitValidator);
        builder.AddAttribute(2, "Title", Title);
        // A new empty instance is built on every render.
        builder.AddAttribute(3, "DefaultValue", new EesztOrganizationAndUnit());
        builder.AddAttribute(4, "Disabled", Disabled);
        builder.AddAttribute(5, "MudDialog", MudDialog);
        builder.AddAttribute(6, "Value", Value);
        // Keeps Value in step with changes the inner dialog reports; because Value is a parameter,
        // a parent render that passes it again replaces whatever this callback stored.
        builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<EesztOrganizationAndUnit>(this, value => Value = value));
        builder.AddAttribute(8, "DialogContent", new RenderFragment<EesztOrganizationAndUnit>(DialogContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// Invoked when the component is ready to start, having received its initial parameters from its parent in
    /// the render tree.
    /// </summary>
    protected override void OnInitialized()
    {
        // MudDialog is only cascaded when the component is shown inside a MudBlazor dialog;
        // without it the whole options step is skipped.
        if (MudDialog != null)
        {
            MudDialog.Options.Position = DialogPosition.TopCenter;
            // With the close button, backdrop click and Escape key all turned off, the dialog
            // cannot be dismissed from its frame; changes to Options take effect once SetOptions
            // is called below.
            MudDialog.Options.CloseButton = false;
            MudDialog.Options.BackdropClick = false;
            MudDialog.Options.MaxWidth = MaxWidth.Large;
            MudDialog.Options.CloseOnEscapeKey = false;
            MudDialog.SetOptions(MudDialog.Options);
        }

        eesztOrganizationAndUnitValidator = new EesztOrganizationAndUnitValidator(
            localization);
        base.OnInitialized();
    }
    
    protected override void OnAfterRender(bool firstRender)
    {
        // Runs after every render, not only the first, so the form is revalidated each time; Form
        // is set by the reference capture in DialogContent, so this relies on that content having
        // rendered.
        Form.Validate();
        base.OnAfterRender(firstRender);
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Builds the form content for the edited copy of the organization and unit.
    /// </summary>
    private RenderFragment DialogContent(EesztOrganizationAndUnit tempOrganization) => builder =>
    {
        builder.OpenComponent<ContentHeader>(0);
        builder.AddAttribute(1, "Class", "mb-3");
        builder.AddAttribute(2, "HeaderText", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.EesztProfile.Title));
        builder.CloseComponent();

        // Assigning the method group to this delegate type fixes the signature MudForm expects for
        // Validation: the model and a property name in, a list of error messages out.
        Func<object, string, Task<IEnumerable<string>>> validation = eesztOrganizationAndUnitValidator.ValidateValue;

        builder.OpenComponent<MudForm>(3);
        // A delay of zero validates on each change without waiting.
        builder.AddAttribute(4, "ValidationDelay", 0);
        builder.AddAttribute(5, "Model", tempOrganization);
        builder.AddAttribute(6, "Validation", validation);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(fields =>
        {
            // The last argument marks required fields: the nickname, the four organization fields,
            // phone number and address are required, while the three unit fields (regions 4 to 6)
            // are optional.
            AddTextField(fields, 0, () => tempOrganization.Nickname,
                localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.Nickname),
                tempOrganization.Nickname, value => tempOrganization.Nickname = value, true);
            AddTextField(fields, 1, () => tempOrganization.OrganizationEesztId,
                localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.OrganizationEesztId),
                tempOrganization.OrganizationEesztId, value => tempOrganization.OrganizationEesztId = value, true);
            AddTextField(fields, 2, () => tempOrganization.OrganizationNnkId,
                localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.OrganizationNnkId),
                tempOrganization.OrganizationNnkId, value => tempOrganization.OrganizationNnkId = value, true);
            AddTextField(fields, 3, () => tempOrganization.OrganizationName,
                localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.OrganizationName),
                tempOrganization.OrganizationName, value => tempOrganization.OrganizationName = value, true);
            AddTextField(fields, 4, () => tempOrganization.OrganizationUnitEesztId,
                localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.OrganizationUnitEesztId),
                tempOrganization.OrganizationUnitEesztId, value => tempOrganization.OrganizationUnitEesztId = value, false);
            AddTextField(fields, 5, () => tempOrganization.OrganizationUnitNnkId,
                localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.OrganizationUnitNnkId),
                tempOrganization.OrganizationUnitNnkId, value => tempOrganization.OrganizationUnitNnkId = value, false);
            AddTextField(fields, 6, () => tempOrganization.OrganizationUnitName,
                localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.OrganizationUnitName),
                tempOrganization.OrganizationUnitName, value => tempOrganization.OrganizationUnitName = value, false);
            AddTextField(fields, 7, () => tempOrganization.PhoneNumber,
                localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.PhoneNumber),
                tempOrganization.PhoneNumber, value => tempOrganization.PhoneNumber = value, true);
            AddTextField(fields, 8, () => tempOrganization.Address,
                localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.Address),
                tempOrganization.Address, value => tempOrganization.Address = value, true);
        }));
        // Stores the rendered MudForm in Form each time this fragment renders, which OnAfterRender
        // depends on.
        builder.AddComponentReferenceCapture(8, value => Form = (MudForm)value);
        builder.CloseComponent();
    };

    /// <summary>
    /// Adds a text field bound to one property of the edited organization and unit.
    /// </summary>
    private void AddTextField(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field, string label,
        string value, Action<string> setValue, bool required)
    {
        // A region gives each field its own sequence numbering, so the numbers 0 to 10 below can
        // repeat across the nine calls without clashing in Blazor's diff.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddAttribute(1, "Class", "my-3");
        builder.AddAttribute(2, "Variant", Disabled ? Variant.Filled : Variant.Outlined);
        builder.AddAttribute(3, "Margin", Margin.Dense);
        // Required and RequiredError are added only for required fields; their sequence numbers
        // stay fixed and are simply skipped otherwise, which Blazor allows as long as the numbers
        // still rise.
        if (required)
        {
            builder.AddAttribute(4, "Required", true);
        }
        builder.AddAttribute(5, "Disabled", Disabled);
        // The expression identifies the bound property, which the form's validation uses to tell
        // which field it is checking.
        builder.AddAttribute(6, "For", field);
        if (required)
        {
            builder.AddAttribute(7, "RequiredError", localization.GetString<CoreLanguageModel>(x => x.General.RequiredField));
        }
        builder.AddAttribute(8, "Label", label);
        builder.AddAttribute(9, "Value", value);
        // setValue writes into the object given to DialogContent, not into Value directly.
        builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    #endregion

    #region Private Fields

    /// <summary>
    /// A MudForm instance.
    /// </summary>
    private MudForm Form = null!;

    #endregion

    #region Private Properties

    /// <summary>
    /// A validator instance for the <see cref="EesztOrganizationAndUnit"/> object.
    /// </summary>
    private EesztOrganizationAndUnitValidator eesztOrganizationAndUnitValidator = null!;

    /// <summary>
    /// Localization service injection.
    /// </summary>
    [Inject] private ILocalizationService localization { get; set; } = null!;

    #endregion
}
