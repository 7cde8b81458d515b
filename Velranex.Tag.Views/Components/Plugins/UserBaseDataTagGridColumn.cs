/*
 * Shows a user's tags in a grid column titled with the localized user-tags label, one subtitle
 * text per tag. It reads the same USERTAGS plugin data as the grid action buttons, and each tag
 * name is passed through the localization service as a key.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User;
using Velranex.Tag.Models.UI;
using TagModel = Velranex.Tag.Models.Tag;

namespace Velranex.Tag.Views.Components.Plugins;

/// <summary>
/// Declares a base data grid tag column plugin component.
/// </summary>
public class UserBaseDataTagGridColumn : Core.Views.Plugin.DataGrid.UIDataGridColumnPluginBase<UserBaseData>
{
    /// <inheritdoc />
    public override Func<IReadOnlyDictionary<string, Core.Models.UI.UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<TagUiSettingsModel>(x => x?.UserList);

    /// <inheritdoc />
    protected override string ColumnTitle => localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.UserTags);

    /// <inheritdoc />
    protected override RenderFragment<UserBaseData> ColumnDisplayTemplate => (context) => __builder =>
    {
        // A missing or differently typed USERTAGS entry falls back to an empty list, so the cell
        // renders empty instead of throwing.
        foreach (var tag in GetUserTags(context) ?? new List<TagModel>())
        {
            __builder.OpenComponent<MudText>(0);
            __builder.AddAttribute(1, "Typo", Typo.subtitle2);
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(3, localization.GetString(tag.Name));
            }));
            __builder.CloseComponent();
        }
    };
    
    /// <summary>
    /// Same lookup as the grid action: null unless the plugin data is a List of tags.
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
    
    #region Dependency Injection

    [Inject] private Core.Interfaces.Services.ILocalizationService localization { get; set; }

    #endregion
}
