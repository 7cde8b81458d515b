/*
 * Renders a MudBlazor dialog for creating, editing or viewing one user relationship. The form has
 * a type autocomplete, fields supplied by UI plugins, and two user selectors that appear only once
 * a type is chosen. All input goes into formData, which OnInitialized builds from Value; Value
 * itself is only passed on to the update call. Saving validates the form through the captured
 * MudForm reference, then calls Update or Create on the relationship service and closes the dialog
 * when that call reports success.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.UserRelationship;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Views.Plugin;
namespace Velranex.Core.Views.Components.UserRelationship;

public class RelationshipDialog : UiElement
{
	[CascadingParameter]
	public MudDialogInstance MudDialog { get; set; }

	/// <summary>
	/// Assigned by the component reference capture in BuildRenderTree; SaveData reads it, so it is
	/// only usable after the first render.
	/// </summary>
	private MudForm mudForm;

	[Parameter]
	public Models.UserRelationship.UserRelationship Value { get; set; }

	[Parameter]
	public EventCallback<Models.UserRelationship.UserRelationship> ValueChanged { get; set; }

	[Inject]
	private PopupService popupService { get; set; }
	[Inject]
	private IUserRelationshipService relationService { get; set; }
	[Inject]
	private IUserRelationshipTypeService relationTypeService { get; set; }
	[Inject]
	private IUserService userService { get; set; }
	[Inject]
    private ILocalizationService localization { get; set; }

    [Parameter]
	public bool IsEditable { get; set; }

	/// <summary>
	/// The object every field reads and writes. It starts from ObjectHelper.Clone(Value), or a new
	/// relationship when that returns null, and plugins may replace it through RefreshData.
	/// </summary>
	private Models.UserRelationship.UserRelationship formData;
	/// <summary>
	/// Set true around the service calls in Edit and Create and passed to PageLoad, which can also
	/// write it back through IsLoadingChanged.
	/// </summary>
	private bool isLoading;
    /// <summary>
    /// Starts as an empty list so the plugin loop has something to enumerate; OnInitialized
    /// replaces it with the queried plugins.
    /// </summary>
    private IReadOnlyList<UIDialogFormFieldPluginBase<Models.UserRelationship.UserRelationship>> plugins = new List<UIDialogFormFieldPluginBase<Models.UserRelationship.UserRelationship>>();
    /// <summary>
    /// Read from UI settings in OnInitialized and handed to the matching user selector as its
    /// search display properties.
    /// </summary>
    private List<UserDisplayProperty> showUpperUserBaseDataPropertiesNames;
	private List<UserDisplayProperty> showLowerUserBaseDataPropertiesNames;

    /// <summary>
    /// Selects Users.Relationships from the core UI settings; the null-conditional chain yields
    /// null when Users is missing.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<CoreUiSettingsModel>(x => x?.Users?.Relationships);

    /// <summary>
    /// Creating depends only on Value being null, so IsEditable is ignored here: Value null gives
    /// creating, Value set with IsEditable true gives editing, Value set with IsEditable false
    /// gives viewing.
    /// </summary>
    private bool IsCreating => Value == null;
    private bool IsEditing
	{
		get => Value != null && this.IsEditable;
    }
	private bool IsViewing
	{
		get => Value != null && !this.IsEditable;
	}

    /// <summary>
    /// Builds the markup by hand. Each sequence number must stay fixed for its source position so
    /// the render diff can match frames, and new elements need numbers that are not already used.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.OpenComponent<ContentHeader>(2);
            titleBuilder.AddAttribute(3, "HeaderText", localization.GetString<CoreLanguageModel>(x => x.Pages.UserRelationship.RelationshipComp.UserRelationship));
            titleBuilder.CloseComponent();
        }));
        builder.AddAttribute(4, "DialogContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<PageLoad>(5);
            contentBuilder.AddAttribute(6, "IsLoading", isLoading);
            // Writes PageLoad's changes to the flag back into this component.
            contentBuilder.AddAttribute(7, "IsLoadingChanged", EventCallback.Factory.Create<bool>(this, value => isLoading = value));
            contentBuilder.CloseComponent();

            contentBuilder.OpenComponent<MudForm>(9);
            contentBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(formBuilder =>
            {
                formBuilder.OpenComponent<MudGrid>(11);
                formBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(gridBuilder =>
                {
                    gridBuilder.OpenComponent<MudItem>(13);
                    gridBuilder.AddAttribute(14, "xs", 12);
                    gridBuilder.AddAttribute(15, "sm", 6);
                    gridBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(itemBuilder =>
                    {
                        itemBuilder.OpenComponent<Autocomplete<UserRelationshipType, UserRelationshipType>>(17);
                        itemBuilder.AddAttribute(18, "Disabled", IsViewing);
                        itemBuilder.AddAttribute(19, "ToStringFunc", new Func<UserRelationshipType, string>(x => localization.GetString(x.Name)));
                        // Binds the autocomplete to formData.Type. A new selection goes through
                        // SelectedTypeChanged, which also sets TypeId.
                        itemBuilder.AddAttribute(20, "SelectedValue", formData.Type);
                        itemBuilder.AddAttribute(21, "SelectedValueChanged", EventCallback.Factory.Create<UserRelationshipType>(this, SelectedTypeChanged));
                        itemBuilder.AddAttribute(22, "Required", true);
                        itemBuilder.AddAttribute(23, "SearchFunc", new Func<string, Task<IEnumerable<UserRelationshipType>>>(SearchType));
                        itemBuilder.AddAttribute(24, "Label", localization.GetString<CoreLanguageModel>(x => x.Pages.UserRelationship.RelationshipComp.Type));
                        itemBuilder.AddAttribute(25, "Variant", Variant.Outlined);
                        itemBuilder.AddAttribute(26, "Margin", Margin.Dense);
                        itemBuilder.CloseComponent();
                    }));
                    gridBuilder.CloseComponent();

                    // Renders one grid cell per plugin. Because this loop runs on every render,
                    // each plugin's RefreshData callback is set again each time.
                    foreach (var plugin in plugins)
                    {
                        plugin.RefreshData = EventCallback.Factory.Create<Models.UserRelationship.UserRelationship>(this, RefreshData);
                        gridBuilder.OpenComponent<MudItem>(27);
                        gridBuilder.AddAttribute(28, "xs", 12);
                        gridBuilder.AddAttribute(29, "sm", 6);
                        gridBuilder.AddAttribute(30, "ChildContent", (RenderFragment)(itemBuilder =>
                        {
                            // Each plugin receives the current formData together with the viewing
                            // flag, so it can disable its own field the way the built-in fields
                            // are disabled.
                            itemBuilder.AddContent(31, plugin.FormFieldRenderer((formData, IsViewing)));
                        }));
                        gridBuilder.CloseComponent();
                    }

                    // Both user selectors take their labels from Type.UpperName and
                    // Type.LowerName, so they are rendered only after a type exists.
                    if (formData.Type != null)
                    {
                        gridBuilder.OpenComponent<MudItem>(32);
                        gridBuilder.AddAttribute(33, "xs", 12);
                        gridBuilder.AddAttribute(34, "sm", 6);
                        gridBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(itemBuilder =>
                        {
                            itemBuilder.OpenComponent<VelranexUserSelector>(36);
                            itemBuilder.AddAttribute(37, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
                            // The selector takes a nullable id, while UpperId is cast here from
                            // the form data.
                            itemBuilder.AddAttribute(38, "SelectedUserId", (int?)formData.UpperId);
                            itemBuilder.AddAttribute(39, "Disabled", IsViewing);
                            itemBuilder.AddAttribute(40, "Required", true);
                            itemBuilder.AddAttribute(41, "Clearable", false);
                            itemBuilder.AddAttribute(42, "Label", localization.GetString(formData.Type.UpperName));
                            itemBuilder.AddAttribute(43, "SelectedUserIdChanged", EventCallback.Factory.Create<int?>(this, SelectedUpperUserChanged));
                            itemBuilder.AddAttribute(44, "UserSearchDisplayProperties", showUpperUserBaseDataPropertiesNames);
                            itemBuilder.CloseComponent();
                        }));
                        gridBuilder.CloseComponent();

                        gridBuilder.OpenComponent<MudItem>(46);
                        gridBuilder.AddAttribute(47, "xs", 12);
                        gridBuilder.AddAttribute(48, "sm", 6);
                        gridBuilder.AddAttribute(49, "ChildContent", (RenderFragment)(itemBuilder =>
                        {
                            itemBuilder.OpenComponent<VelranexUserSelector>(50);
                            itemBuilder.AddAttribute(51, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
                            itemBuilder.AddAttribute(52, "SelectedUserId", (int?)formData.LowerId);
                            itemBuilder.AddAttribute(53, "Disabled", IsViewing);
                            itemBuilder.AddAttribute(54, "Required", true);
                            itemBuilder.AddAttribute(55, "Clearable", false);
                            itemBuilder.AddAttribute(56, "Label", localization.GetString(formData.Type.LowerName));
                            itemBuilder.AddAttribute(57, "SelectedUserIdChanged", EventCallback.Factory.Create<int?>(this, SelectedLowerUserChanged));
                            itemBuilder.AddAttribute(58, "UserSearchDisplayProperties", showLowerUserBaseDataPropertiesNames);
                            itemBuilder.CloseComponent();
                        }));
                        gridBuilder.CloseComponent();
                    }
                }));
                formBuilder.CloseComponent();
            }));
            // Stores the MudForm instance so SaveData can validate it.
            contentBuilder.AddComponentReferenceCapture(59, value => mudForm = (MudForm)value);
            contentBuilder.CloseComponent();
        }));
        builder.AddAttribute(60, "DialogActions", (RenderFragment)(actionsBuilder =>
        {
            // The Save button appears only when creating or editing. In view mode only Cancel is
            // offered, so SaveData cannot be triggered from view mode.
            if (IsEditing || IsCreating)
            {
                actionsBuilder.OpenComponent<MudButton>(61);
                actionsBuilder.AddAttribute(62, "Color", Color.Primary);
                actionsBuilder.AddAttribute(63, "Variant", Variant.Filled);
                actionsBuilder.AddAttribute(64, "DropShadow", false);
                actionsBuilder.AddAttribute(65, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveData));
                actionsBuilder.AddAttribute(66, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(67, localization.GetString<CoreLanguageModel>(x => x.General.Save));
                }));
                actionsBuilder.CloseComponent();
            }
            actionsBuilder.OpenComponent<MudButton>(68);
            actionsBuilder.AddAttribute(69, "Variant", Variant.Filled);
            actionsBuilder.AddAttribute(70, "DropShadow", false);
            // Cancel dismisses the dialog through the cascaded dialog instance without saving
            // anything.
            actionsBuilder.AddAttribute(71, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Cancel()));
            actionsBuilder.AddAttribute(72, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(73, localization.GetString<CoreLanguageModel>(x => x.General.Cancel));
            }));
            actionsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Falls back to an empty list when the plugin query returns null, keeping the render loop
        // valid.
        plugins = UIPluginContainer.QueryUIPlugin<Models.UserRelationship.UserRelationship, UIDialogFormFieldPluginBase<Models.UserRelationship.UserRelationship>>() ?? new List<UIDialogFormFieldPluginBase<Models.UserRelationship.UserRelationship>>();
        showUpperUserBaseDataPropertiesNames = GetUiParameter<CoreUiSettingsModel, List<UserDisplayProperty>>(x => x.Users?.Relationships?.Relationships?.UpperProperties);
        showLowerUserBaseDataPropertiesNames = GetUiParameter<CoreUiSettingsModel, List<UserDisplayProperty>>(x => x.Users?.Relationships?.Relationships?.LowerProperties);
        // Must run before the first render, because BuildRenderTree dereferences formData.Type.
        formData = ObjectHelper.Clone(Value) ?? new Models.UserRelationship.UserRelationship();
    }

    /// <summary>
    /// Sets both the id and the object: TypeId is what the relationship stores, and Type drives the
    /// user selector labels. Previously chosen user ids are left as they are.
    /// </summary>
    private void SelectedTypeChanged(UserRelationshipType type)
    {
        this.formData.TypeId = type.EntryId;
        this.formData.Type = type;
    }
	private async Task SaveData()
	{
		// Validation runs first; IsValid is read only after Validate has completed.
		await this.mudForm.Validate();
		if(this.mudForm.IsValid)
		{
			// Replaces a null tag list with an empty list before the data is sent to the service.
			this.formData.TagIds ??= new List<int>();
			// IsEditing is checked before IsCreating. In view mode neither branch runs, so a valid
			// form does nothing.
			if(IsEditing)
			{
				await Edit();
			}
			else if(IsCreating)
			{
				await Create();
			}
		}
		else
		{
			// An invalid form shows an error toast and leaves the dialog open.
			this.popupService.ShowToast<CoreLanguageModel>(ToastType.Error, x => x.General.FormValidationErrorMessage);
		}
    }
	private async Task Edit()
	{
		this.isLoading = true;
        // Passes the entry id, the original Value and the edited formData to Update. The callback
        // shows the default edit success message, and the returned flag decides whether the dialog
        // closes.
        var updated = await this.relationService.Update(formData.EntryId, this.Value, this.formData, null, null, result =>
        {
            return DefaultErrorProvider.ShowDefaultEditSuccessMessage(result, this.popupService);
        });
		// Reset whatever the outcome, so the loader stops even when the update fails and the
		// dialog stays open.
		this.isLoading = false;
        if (updated)
		{
			this.MudDialog.Close();
		}
	}

	private async Task Create()
	{
		this.isLoading = true;
		// Create returns the saved relationship; a null result is treated as failure and keeps the
		// dialog open.
		var created = await this.relationService.Create(this.formData, result =>
		{
			return DefaultErrorProvider.ShowDefaultCreateSuccessMessage(result, this.popupService);
        });
        this.isLoading = false;
        if (created != null)
		{
			this.MudDialog.Close();
		}
	}

    /// <summary>
    /// Supplies the type autocomplete. An empty input adds no name filter, so the first 10 types
    /// are returned; an input of "par" returns at most 10 types whose Name contains "par".
    /// </summary>
    private async Task<IEnumerable<UserRelationshipType>> SearchType(string input)
    {
        QueryObject filter = new QueryObject();
        if (!string.IsNullOrEmpty(input))
        {
            filter.AddFilter("Name", input, FilterType.Contains);
        }
        filter.AddLimit(10);

        var relationTypes = await relationTypeService.Get(filter);
		return relationTypes;
    }

    /// <summary>
    /// Lets a plugin swap in its own relationship object. Later edits in this dialog then write to
    /// that instance, and that instance is what gets saved.
    /// </summary>
    private void RefreshData(Models.UserRelationship.UserRelationship relation)
	{
		this.formData = relation;
    }

    /// <summary>
    /// A null id is ignored, so the previous UpperId stays in place. The selector is also set as
    /// not clearable.
    /// </summary>
    private void SelectedUpperUserChanged(int? userId)
    {
        if (userId.HasValue)
        {
			this.formData.UpperId = userId.Value;
        }
    }

    /// <summary>
    /// Mirrors SelectedUpperUserChanged for LowerId, so a null selection keeps the earlier lower
    /// user.
    /// </summary>
    private void SelectedLowerUserChanged(int? userId)
    {
        if (userId.HasValue)
        {
			this.formData.LowerId = userId.Value;
        }
    }
}
