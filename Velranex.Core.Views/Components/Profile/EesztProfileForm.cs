/*
 * Renders, by hand in BuildRenderTree, a MudForm bound to the cascaded UserProfile's EesztProfile.
 * The form holds three required text fields and a bubble list of organization units, or a
 * localized not-found text when the profile is null. Field edits are written straight into the
 * profile object through setter lambdas. MudForm reports errors to OnErrorsChanged, which stores
 * them in Errors and forwards them to the parent. OnInitialized must create the validator before
 * the first render, since the form is handed its ValidateValue method. Validate only works once a
 * render has captured the form reference.
 */
using System.Linq.Expressions;

using AutoMapper;

using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Models.User.Profile.EesztElements;
using Velranex.Core.Validators.User.Profile.Eeszt;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.Profile.Dialogs;
using Velranex.Core.Views.Helpers.Converters;
using Velranex.Core.Views.ViewLogic;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using MudBlazor;

using Syncfusion.Blazor.Popups;

namespace Velranex.Core.Views.Components.Profile;

public class EesztProfileForm : ComponentBase
{
    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree, so it stays null until the component
    /// has rendered once; Validate relies on it.
    /// </summary>
    private MudForm eesztProfileForm = null!;
    private EesztProfileValidator eesztProfileValidator = null!;

    #region Field Element Custom Classes
    private const string fieldElementPaperClass = "mud-theme-primary mb-2 py-2 px-5";
    private const string fieldElementLabelClass = "d-flex align-md-right align-center justify-md-end justify-center mud-width-full py-md-8 pt-8 mb-md-0 mb-n8";
    private const string fieldIconElementClass = "d-flex align-center justify-center mud-width-full py-1";
    private const string fieldInputElementClass = "d-flex align-content-center align-center";
    private const string fieldTextElementClass = "align-self-center align-content-end";
    #endregion

    #region Cascading Parameters 
    /// <summary>
    /// Every render path dereferences this with the null-forgiving operator, so a parent must
    /// cascade a non-null UserProfile under this name.
    /// </summary>
    [CascadingParameter(Name = nameof(UserProfile))]
    public UserProfile? UserProfile { get; set; }
    #endregion

    #region Parameters
    [Parameter] public EventCallback<string[]> ErrorsChanged { get; set; }
    [Parameter] public bool ReadOnly { get; set; } = false;
    [Parameter] public string[] Errors { get; set; } = Array.Empty<string>();
    /// <summary>
    /// Evaluates to the number of current errors, or null when there are none; for example three
    /// errors give 3 and an empty array gives null.
    /// </summary>
    public int? ErrorCount => !GetErrors().Equals(0) ? GetErrors() : null;
    [Parameter] public EventCallback<EesztProfile> EesztProfileChanged { get; set; }

    #endregion

    #region Services
    [Inject] private PopupService popupService { get; set; } = null!;
    [Inject] private ILocalizationService localization { get; set; } = null!;
    #endregion

    #region Override
    protected override void OnInitialized()
    {
        // Built here rather than in a field initializer because it needs the injected localization
        // service, which is set before OnInitialized runs.
        eesztProfileValidator = new EesztProfileValidator(localization);

        base.OnInitialized();
    }
    #endregion

    #region Rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudForm>(0);
        builder.AddAttribute(1, "Errors", Errors);
        // EesztProfile may be null here; RenderFormContent handles that case by showing the
        // not-found text instead of fields.
        builder.AddAttribute(2, "Model", (object?)UserProfile!.EesztProfile);
        builder.AddAttribute(3, "ErrorsChanged", EventCallback.Factory.Create<string[]>(this, OnErrorsChanged));
        builder.AddAttribute(4, "ValidationDelay", 0);
        // The cast gives the attribute a delegate of the exact signature the form's Validation
        // parameter is invoked with: the model object and a property name, returning error
        // messages.
        builder.AddAttribute(5, "Validation", (object)(Func<object, string, Task<IEnumerable<string>>>)eesztProfileValidator.ValidateValue);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)RenderFormContent);
        // Keeps the MudForm instance so Validate can trigger validation later.
        builder.AddComponentReferenceCapture(7, component => eesztProfileForm = (MudForm)component);
        builder.CloseComponent();
    }

    private void RenderFormContent(RenderTreeBuilder builder)
    {
        if (UserProfile!.EesztProfile is not null)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Class", "d-flex flex-column mud-width-full pa-0 my-2");
            builder.AddAttribute(2, "Elevation", 0);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderLoginData);
            builder.CloseComponent();

            // Uses sequence numbers 4 to 7, and the else branch 8 to 10, so each element keeps a
            // distinct fixed sequence for render-tree diffing.
            builder.OpenComponent<MudPaper>(4);
            builder.AddAttribute(5, "Class", "d-flex flex-column mud-width-full pa-0 my-2");
            builder.AddAttribute(6, "Elevation", 0);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)RenderOrganizationUnits);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudText>(8);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(textBuilder =>
                textBuilder.AddContent(10, localization.GetString<CoreLanguageModel>(x => x.General.NotFound))));
            builder.CloseComponent();
        }
    }

    private void RenderLoginData(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ContentHeader>(0);
        builder.AddAttribute(1, "HeaderText", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.EesztProfile.EesztLoginData));
        builder.CloseComponent();

        builder.OpenComponent<MudGrid>(2);
        builder.AddAttribute(3, "Class", "mt-3");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderLoginFields);
        builder.CloseComponent();
    }

    private void RenderLoginFields(RenderTreeBuilder builder)
    {
        // Each field gets its own outer sequence (0, 1, 2); the getter and the expression point at
        // the same property, one read for the value and one passed as For.
        RenderTextFieldItem(builder, 0,
            x => x.Pages.Profile.EesztProfile.EesztFullName,
            () => localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PlaceholderNameMale),
            () => UserProfile!.EesztProfile!.EesztFullName,
            () => UserProfile!.EesztProfile!.EesztFullName,
            value => UserProfile!.EesztProfile!.EesztFullName = value);

        RenderTextFieldItem(builder, 1,
            x => x.Pages.Profile.EesztProfile.EesztUserId,
            () => "X12345",
            () => UserProfile!.EesztProfile!.EesztUserId,
            () => UserProfile!.EesztProfile!.EesztUserId,
            value => UserProfile!.EesztProfile!.EesztUserId = value);

        RenderTextFieldItem(builder, 2,
            x => x.Pages.Profile.EesztProfile.EnkkId,
            () => "12345",
            () => UserProfile!.EesztProfile!.EnkkId,
            () => UserProfile!.EesztProfile!.EnkkId,
            value => UserProfile!.EesztProfile!.EnkkId = value);
    }

    private void RenderTextFieldItem(
        RenderTreeBuilder builder,
        int sequence,
        Expression<Func<CoreLanguageModel, string>> label,
        Func<string> example,
        Expression<Func<string>> field,
        Func<string> getValue,
        Action<string> setValue)
    {
        // The region gives each call its own sequence-number space, so the numbers 0 to 16 used
        // inside can repeat across the three fields without clashing.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "sm", 6);
        builder.AddAttribute(3, "md", 4);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<MudTextField<string>>(5);
            itemBuilder.AddAttribute(6, "Required", true);
            itemBuilder.AddAttribute(7, "Label", localization.GetString<CoreLanguageModel>(label));
            // Read-only mode switches the look to Filled; editable fields are Outlined.
            itemBuilder.AddAttribute(8, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
            itemBuilder.AddAttribute(9, "RequiredError", localization.GetString<CoreLanguageModel>(x => x.General.RequiredField));
            itemBuilder.AddAttribute(10, "Converter", InputConverters.StringToStingNullableConverter);
            itemBuilder.AddAttribute(11, "For", field);
            // The localized example text is formatted with the field's sample value, such as the
            // user id sample passed above.
            itemBuilder.AddAttribute(12, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.General.Example, example()));
            itemBuilder.AddAttribute(13, "Margin", Margin.Dense);
            itemBuilder.AddAttribute(14, "ReadOnly", ReadOnly);
            itemBuilder.AddAttribute(15, "Value", getValue());
            // Created with this component as receiver, so after the setter writes the new value
            // into the profile this component re-renders.
            itemBuilder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void RenderOrganizationUnits(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ContentHeader>(0);
        builder.AddAttribute(1, "HeaderText", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.EesztProfile.OrganizationUnits));
        builder.CloseComponent();

        builder.OpenComponent<DynamicBubbleList<EesztOrganizationAndUnit, OrganizationUnitDialog>>(2);
        builder.AddAttribute(3, "Values", UserProfile!.EesztProfile!.OrganizationUnits);
        // Each bubble shows the nickname and organization name joined by a dash, e.g. "Lab" and
        // "Central" become "Lab - Central".
        builder.AddAttribute(4, "TextKey", new Func<EesztOrganizationAndUnit, string>(x => x.Nickname + " - " + x.OrganizationName));
        builder.AddAttribute(5, "Disabled", ReadOnly);
        builder.CloseComponent();
    }
    #endregion

    #region Methods
    /// <summary>
    /// The count of errors currently stored, as used by ErrorCount.
    /// </summary>
    private int GetErrors()
    {
        return Errors.Length;
    }
    #endregion

    #region Event Handlers
    private async Task OnErrorsChanged(string[] errors)
    {
        // Stored before forwarding, so the next render passes the same errors back into the form.
        Errors = errors;
        await ErrorsChanged.InvokeAsync(errors);
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Internal, so it is reachable only from the same assembly, typically a parent holding a
    /// reference to this component; awaits the captured form's own validation.
    /// </summary>
    internal async Task Validate()
    {
        await eesztProfileForm!.Validate();
    }
    #endregion



}
