/*
 * Adds a tags column to the user-relationship data grid. Each cell reads the tag list stored on
 * the relationship as plugin data under the "RELATIONTAGS" key. It renders one body1-styled
 * MudText per tag and passes each tag name through the localization service. The column title
 * comes from the tag language model, and the settings selector points at the PatientTag entry of
 * the tag UI settings.
 */
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.UserRelationship;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Plugin.DataGrid;
using Velranex.Tag.Models;
using Velranex.Tag.Models.UI;
using Velranex.Core.Interfaces.Services;
using Velranex.Tag.Models.Language;
using Velranex.Core.Models.Language;
using Microsoft.AspNetCore.Components;
using Velranex.Core.Models.UI;

namespace Velranex.Tag.Views.Components.Plugins
{
    /// <summary>
    /// Plugin to display tags for a user-relationship in the relation grid
    /// </summary>
    public class UserRelationshipTagGridColumn : UIDataGridColumnPluginBase<UserRelationship>
    {
        [Inject] private ILocalizationService localization { get; set; }
        /// <summary>
        /// The null-conditional x?.PatientTag gives null instead of throwing when no tag settings
        /// model is present.
        /// </summary>
        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector => CreateUiSettingsSelector<TagUiSettingsModel>(x => x?.PatientTag);
        protected override string ColumnTitle => localization.GetString<TagLanguageModel>(x => x.Plugins.Tags);
        protected override RenderFragment<UserRelationship> ColumnDisplayTemplate => context => __builder =>
        {
            // GetUserTags returns null when the key is absent or holds another type, so the
            // fallback empty list renders an empty cell instead of throwing.
            var tags = GetUserTags(context) ?? new List<Models.Tag>();
            foreach (var tag in tags)
            {
                __builder.OpenComponent<MudBlazor.MudText>(0);
                __builder.AddAttribute(1, "Typo", MudBlazor.Typo.body1);
                __builder.AddAttribute(2, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    childBuilder.AddContent(3, localization.GetString(tag.Name));
                }));
                __builder.CloseComponent();
            }
        };

        /// <summary>
        /// Gets tags from the data.
        /// </summary>
        private List<Models.Tag> GetUserTags(UserRelationship relation)
        {
            // The as cast turns a value of any other type into null.
            return (relation.GetPluginData("RELATIONTAGS") as List<Models.Tag>);
        }
    }
}
