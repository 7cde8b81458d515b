/*
 * Adds per-row tag buttons to the user data grid: an add button when the row renders in the
 * current scope and the tag UI settings allow inserts, and a remove button only when deletes are
 * also allowed and the user already has tags. Both handlers open the AddRemoveUserTag dialog with
 * a tag list and a delegate that calls the tag service for one tag. Unless the dialog is
 * cancelled, they then run AfterRun. The user's current tags come from the row's USERTAGS plugin
 * data.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.ViewLogic;
using Velranex.Tag.Interfaces.Services;
using Velranex.Tag.Models.Language;
using Velranex.Tag.Models.UI;
using TagModel = Velranex.Tag.Models.Tag;

namespace Velranex.Tag.Views.Components.Plugins;

/// <summary>
/// Declares a base data grid tag action plugin component.
/// </summary>
public class UserBaseDataTagGridAction : Core.Views.Plugin.DataGrid.UIDataGridActionPluginBase<UserBaseData>
{
    private const string UserAddIconPath = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M21,7h-2v2h-2V7h-2V5h2V3h2v2h2V7z M19,21l-7-3l-7,3V5c0-1.1,0.9-2,2-2l7,0c-0.63,0.84-1,1.87-1,3c0,2.76,2.24,5,5,5 c0.34,0,0.68-0.03,1-0.1V21z\"/>";

    private const string UserRemoveIconPath = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M21,7h-6V5h6V7z M19,10.9c-0.32,0.07-0.66,0.1-1,0.1c-2.76,0-5-2.24-5-5c0-1.13,0.37-2.16,1-3L7,3C5.9,3,5,3.9,5,5v16l7-3 l7,3V10.9z\"/>";

    /// <inheritdoc />
    public override Func<IReadOnlyDictionary<string, Core.Models.UI.UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<TagUiSettingsModel>(x => x?.UserList);

    /// <inheritdoc />
    public override RenderFragment<UserBaseData> GridActionRenderer => (context) => __builder =>
    {
        // When this check fails nothing renders, so the remove button is hidden whenever inserts
        // are not allowed, even if deletes are.
        if (RenderInCurrentScope && IsOperationAvailable<TagUiSettingsModel>(x => x.UserList?.Operations, UiOperation.Insert))
        {
            // Read once per render. The result only decides whether the remove button appears; the
            // remove handler reads the tags again when clicked.
            var userTags = GetUserTags(context);

            // The sequence numbers 0 to 13 are fixed literals so Blazor's diff can match both
            // buttons across renders. Keep them constant and unique.
            __builder.OpenComponent<MudIconButton>(0);
            __builder.AddAttribute(1, "Icon", UserAddIconPath);
            __builder.AddAttribute(2, "Variant", Variant.Outlined);
            __builder.AddAttribute(3, "Color", Color.Info);
            __builder.AddAttribute(4, "Size", Size.Small);
            __builder.AddAttribute(5, "Title", localization.GetString<TagLanguageModel>(x => x.Pages.Tags.NewTag));
            __builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddTagToUser(context)));
            __builder.CloseComponent();
            
            // A null or empty tag list hides the remove button.
            if (IsOperationAvailable<TagUiSettingsModel>(x => x.UserList?.Operations, UiOperation.Delete) && userTags != null && userTags.Count > 0)
            {
                __builder.OpenComponent<MudIconButton>(7);
                __builder.AddAttribute(8, "Icon", UserRemoveIconPath);
                __builder.AddAttribute(9, "Variant", Variant.Outlined);
                __builder.AddAttribute(10, "Color", Color.Error);
                __builder.AddAttribute(11, "Size", Size.Small);
                __builder.AddAttribute(12, "Title", localization.GetString<TagLanguageModel>(x => x.Pages.Tags.DeleteTag));
                __builder.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveTagFromUser(context)));
                __builder.CloseComponent();
            }
        }
    };
    
    /// <summary>
    /// Returns the row's tags only when the USERTAGS plugin data is a List of tags. A missing entry
    /// or any other type, such as an array, yields null, which callers treat as no tags.
    /// </summary>
    private List<TagModel> GetUserTags(UserBaseData userBaseData)
    {
        var userTagObject = userBaseData.GetPluginData("USERTAGS");

        if (userTagObject != null)
        {
            if (userTagObject is List<TagModel> userTags)
            {
                return userTags;
            }
        }

        return null;
    }
    
    private async Task AddTagToUser(UserBaseData userBaseData)
    {
        // The tag list passed to the dialog is every tag the service returns, not filtered against
        // the user's current tags.
        var availableTagModels = await tagService.Get();

        // DialogAction captures this row's user EntryId, so the dialog only supplies a tag. The
        // service result becomes the delegate's bool.
        var parameters = new Dictionary<string, object>
        {
            {"ActionType", AddRemoveUserTag.TagActionType.Add},
            {"TagList", availableTagModels}, 
            {"DialogAction", (Func<TagModel, Task<bool>>)(async (TagModel t) => await tagService.AddTagToUser(userBaseData.EntryId, t.EntryId))}
        };
        
        var result = await popupService.ShowDialog<AddRemoveUserTag>(null, parameters);
        
        // Any result other than Cancel runs AfterRun, which is skipped when unset.
        if (result == Core.Models.General.Popup.PopupDialogResult.Cancel)
            return;
        
        if (AfterRun != null)
            await AfterRun.Value.InvokeAsync();
    }
    
    private async Task RemoveTagFromUser(UserBaseData userBaseData)
    {
        // If the tags are gone at click time, no dialog opens.
        var userTagModels = GetUserTags(userBaseData);

        if (userTagModels == null)
        {
            return;
        }
        
        // Here the dialog lists only the user's own tags, and DialogAction removes the chosen one.
        var parameters = new Dictionary<string, object>
        {
            {"ActionType", AddRemoveUserTag.TagActionType.Delete},
            {"TagList", userTagModels}, 
            {"DialogAction", (Func<TagModel, Task<bool>>)(async (TagModel t) => await tagService.RemoveTagFromUser(userBaseData.EntryId, t.EntryId))}
        };
        
        var result = await popupService.ShowDialog<AddRemoveUserTag>(null, parameters);
        
        if (result == Core.Models.General.Popup.PopupDialogResult.Cancel)
            return;
        
        if (AfterRun != null)
            await AfterRun.Value.InvokeAsync();
    }
    
    #region Dependency Injection

    [Inject] private PopupService popupService { get; set; }
    [Inject] private ITagService tagService { get; set; }
    [Inject] private Core.Interfaces.Services.ILocalizationService localization { get; set; }

    #endregion
}
