/*
 * Builds by hand a MudBlazor dialog that creates, edits or shows a user relationship type, with a
 * language selector and four localized text fields in a grid. The mode comes from two parameters:
 * a null Value means creating, otherwise IsEditable picks edit or view. OnInitialized fills
 * formData from ObjectHelper.Clone(Value) or a new instance and seeds the selected languages, and
 * the inputs bind to formData. SaveData validates the captured MudForm, then calls Create or
 * Update on the relationship type service and closes the dialog when the call reports success.
 */
using System.Linq.Expressions;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UserRelationship;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.Language;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.UserRelationship;

public class RelationshipTypeDialog : ComponentBase
{
    [CascadingParameter] public MudDialogInstance MudDialog { get; set; } = null!;

    [Parameter] public UserRelationshipType Value { get; set; } = null!;
    [Parameter] public EventCallback<UserRelationshipType> ValueChanged { get; set; }
    [Parameter] public bool IsEditable { get; set; }

    [Inject] private PopupService popupService { get; set; } = null!;
    [Inject] private IUserRelationshipTypeService relationTypeService { get; set; } = null!;
    [Inject] private IUserService userService { get; set; } = null!;
    [Inject] private ILocalizationService localization { get; set; } = null!;

    private LanguageSelector languageSelector = null!;
    private MudForm mudForm = null!;
    private HashSet<LanguageData> defaultLanguages = new();
    private UserRelationshipType formData = null!;
    private bool isLoading;
    /// <summary>
    /// Creating depends only on Value being null, so IsEditable is ignored then; with Value set,
    /// IsEditable true gives editing and false gives viewing, so exactly one of the three flags is
    /// true.
    /// </summary>
    private bool IsCreating => Value is null;
    private bool IsEditing => Value is not null && IsEditable;
    private bool IsViewing => Value is not null && !IsEditable;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);

        // The integer arguments are render tree sequence numbers, each fixed in source so the
        // diffing can match frames across renders.
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<ContentHeader>(2);
            title.AddAttribute(3, "HeaderText",
                localization.GetString<CoreLanguageModel>(x => x.Pages.UserRelationship.RelationshipTypeComp.RelationshipType));
            title.CloseComponent();
        }));

        builder.AddAttribute(4, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<PageLoad>(5);
            content.AddAttribute(6, "IsLoading", isLoading);
            // The loading flag is bound both ways, so PageLoad can also change isLoading besides
            // Edit and Create.
            content.AddAttribute(7, "IsLoadingChanged", EventCallback.Factory.Create<bool>(this, value => isLoading = value));
            content.CloseComponent();

            content.OpenComponent<MudForm>(9);
            content.AddAttribute(10, "ChildContent", (RenderFragment)(form =>
            {
                form.OpenComponent<MudGrid>(11);
                form.AddAttribute(12, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(13);
                    grid.AddAttribute(14, "xs", 12);
                    grid.AddAttribute(15, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<LanguageSelector>(16);
                        item.AddAttribute(17, "MultiSelection", true);
                        item.AddAttribute(18, "ReadOnly", IsViewing);
                        item.AddAttribute(19, "Margin", Margin.Dense);
                        // The selected languages are bound both ways to defaultLanguages, which
                        // OnInitialized seeds with one language when creating or with the
                        // languages of Value.Name otherwise.
                        item.AddAttribute(20, "SelectedLanguages", defaultLanguages);
                        item.AddAttribute(21, "SelectedLanguagesChanged",
                            EventCallback.Factory.Create<HashSet<LanguageData>>(this, value => defaultLanguages = value));
                        // The selector instance is captured so LocalizedField can cascade it to
                        // every localized input.
                        item.AddComponentReferenceCapture(22, reference => languageSelector = (LanguageSelector)reference);
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(24);
                    grid.AddAttribute(25, "xs", 12);
                    grid.AddAttribute(26, "sm", 6);
                    // The arguments are the label path, whether the field is required, an optional
                    // line count, the current value and a setter into formData; Name, UpperName
                    // and LowerName are required, and only Description is optional with two lines.
                    grid.AddAttribute(27, "ChildContent", LocalizedField(
                        x => x.Pages.UserRelationship.RelationshipTypeComp.Name, true, null,
                        formData.Name, value => formData.Name = value));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(40);
                    grid.AddAttribute(41, "xs", 12);
                    grid.AddAttribute(42, "sm", 6);
                    grid.AddAttribute(43, "ChildContent", LocalizedField(
                        x => x.Pages.UserRelationship.RelationshipTypeComp.Description, false, 2,
                        formData.Description, value => formData.Description = value));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(56);
                    grid.AddAttribute(57, "xs", 12);
                    grid.AddAttribute(58, "sm", 6);
                    grid.AddAttribute(59, "ChildContent", LocalizedField(
                        x => x.Pages.UserRelationship.RelationshipTypeComp.UpperName, true, null,
                        formData.UpperName, value => formData.UpperName = value));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(72);
                    grid.AddAttribute(73, "xs", 12);
                    grid.AddAttribute(74, "sm", 6);
                    grid.AddAttribute(75, "ChildContent", LocalizedField(
                        x => x.Pages.UserRelationship.RelationshipTypeComp.LowerName, true, null,
                        formData.LowerName, value => formData.LowerName = value));
                    grid.CloseComponent();
                }));
                form.CloseComponent();
            }));
            // This capture follows the ChildContent attribute while MudForm is still the open
            // component, so it stores the form that SaveData validates.
            content.AddComponentReferenceCapture(87, reference => mudForm = (MudForm)reference);
            content.CloseComponent();
        }));

        builder.AddAttribute(88, "DialogActions", (RenderFragment)(actions =>
        {
            // In view mode only the Cancel button is rendered, so SaveData cannot be reached
            // there.
            if (IsEditing || IsCreating)
            {
                actions.OpenComponent<MudButton>(89);
                actions.AddAttribute(90, "Color", Color.Primary);
                actions.AddAttribute(91, "Variant", Variant.Filled);
                actions.AddAttribute(92, "DropShadow", false);
                actions.AddAttribute(93, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveData));
                actions.AddAttribute(94, "ChildContent", (RenderFragment)(button =>
                    button.AddContent(95, localization.GetString<CoreLanguageModel>(x => x.General.Save))));
                actions.CloseComponent();
            }

            actions.OpenComponent<MudButton>(96);
            actions.AddAttribute(97, "Variant", Variant.Filled);
            actions.AddAttribute(98, "DropShadow", false);
            // Cancel closes the dialog through the cascaded instance without saving anything from
            // formData.
            actions.AddAttribute(99, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Cancel()));
            actions.AddAttribute(100, "ChildContent", (RenderFragment)(button =>
                button.AddContent(101, localization.GetString<CoreLanguageModel>(x => x.General.Cancel))));
            actions.CloseComponent();
        }));

        builder.CloseComponent();
    }

    /// <summary>
    /// Returns a fragment whose sequence numbers start again at 0, since each fragment has its own
    /// sequence space. Required and Lines are added only when given, so in other cases the input
    /// keeps its own defaults for them; view mode turns on Disabled and switches the variant from
    /// Outlined to Filled.
    /// </summary>
    private RenderFragment LocalizedField(Expression<Func<CoreLanguageModel, string>> label, bool required, int? lines,
        LocalizedString value, Action<LocalizedString> valueChanged) => item =>
    {
        item.OpenComponent<CascadingValue<LanguageSelector>>(0);
        item.AddAttribute(1, "Value", languageSelector);
        item.AddAttribute(2, "ChildContent", (RenderFragment)(field =>
        {
            field.OpenComponent<LocalizedStringInput>(3);
            field.AddAttribute(4, "Label", localization.GetString<CoreLanguageModel>(label));
            if (required)
            {
                field.AddAttribute(5, "Required", true);
            }
            field.AddAttribute(6, "Disabled", IsViewing);
            if (lines.HasValue)
            {
                field.AddAttribute(7, "Lines", lines.Value);
            }
            field.AddAttribute(8, "Margin", Margin.Dense);
            field.AddAttribute(9, "Variant", IsViewing ? Variant.Filled : Variant.Outlined);
            field.AddAttribute(10, "Value", value);
            field.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<LocalizedString>(this, valueChanged));
            field.CloseComponent();
        }));
        item.CloseComponent();
    };

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // The ?? covers the creating case: a null Value yields a fresh UserRelationshipType for
        // the form to fill.
        formData = ObjectHelper.Clone(Value) ?? new UserRelationshipType();

        var initialLanguage = localization.ChoseLanguage();
        // For a new entry the selector starts with the single language returned by ChoseLanguage,
        // and the method returns before the branch below reads Value.Name.
        if (IsCreating)
        {
            defaultLanguages = new HashSet<LanguageData>
            {
                new() { CultureInfo = initialLanguage, LanguageFlagImagePath = localization.GetLanguageFlagImagePath(initialLanguage) }
            };
            return;
        }
        
        // Past the early return Value is set, so this branch runs in both edit and view modes.
        if (IsEditable || IsViewing)
        {
            // Each key of Value.Name is read as a culture name; for example, keys "en" and "de"
            // give two LanguageData entries with their flag paths. Only Name's keys are used, and
            // the CultureInfo constructor throws for a name it does not recognize.
            defaultLanguages = Value.Name.Select(x =>
            {
                var cultureInfo = new System.Globalization.CultureInfo(x.Key);
                return new LanguageData()
                {
                    CultureInfo = cultureInfo,
                    LanguageFlagImagePath = localization.GetLanguageFlagImagePath(cultureInfo),
                };
            }).ToHashSet();
        }
    }

    private async Task SaveData()
    {
        // Validate must be awaited before reading IsValid, which reflects the result of that
        // validation.
        await mudForm.Validate();

        if (mudForm.IsValid)
        {
            // The else-if keeps Create from running in edit mode; in view mode neither branch
            // runs.
            if (IsEditing)
            {
                await Edit();
            }
            else if (IsCreating)
            {
                await Create();
            }
        }
        else
        {
            // An invalid form shows a warning toast and leaves the dialog open with its input
            // intact.
            popupService.ShowToast<CoreLanguageModel>(ToastType.WARNING,
                x => x.General.FormValidationErrorMessage);
        }
    }
    
    private async Task Edit()
    {
        isLoading = true;
        // Update gets the entry id, the original Value and the edited formData, plus two null
        // arguments, and a callback that shows the standard edit success message; its boolean
        // result decides whether the dialog closes.
        var success = await relationTypeService.Update(formData.EntryId, Value, formData, null, null,
            result => DefaultErrorProvider.ShowDefaultEditSuccessMessage(result, popupService)
        );
        isLoading = false;

        if (success)
        {
            // Closing without a result argument passes no data back to the code that opened the
            // dialog.
            MudDialog.Close();
        }
    }
    
    private async Task Create()
    {
        isLoading = true;
        // Create receives only formData and a callback that shows the standard create success
        // message.
        var success = await relationTypeService.Create(formData,
            result => DefaultErrorProvider.ShowDefaultCreateSuccessMessage(result, popupService)
        );
        isLoading = false;

        // A non-null result from Create counts as success; on null the dialog stays open so the
        // user can retry.
        if (success is not null)
        {
            MudDialog.Close();
        }
    }
    
}
