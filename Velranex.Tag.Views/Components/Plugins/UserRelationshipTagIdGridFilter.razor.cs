/*
 * Provides a single-tag filter field for the user-relationship grid. The field is an Autocomplete
 * whose value is the chosen tag's EntryId. Typing calls SearchTag, which asks the tag service for
 * up to 20 tags whose Name contains the input. A new selection, or null after clearing, is passed
 * to the grid through SelectElementIdChanged. Shown tag names are localized, and LoadList builds
 * an EntryId InList query that turns a set of ids back into tags.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UserRelationship;
using Velranex.Core.Views.Plugin.DataGrid;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Shared.General;
using Velranex.Tag.Interfaces.Services;
using Velranex.Tag.Models.Language;
using Microsoft.AspNetCore.Components;
using static Velranex.Core.Models.Technical.Query.QueryObject;
using MudBlazor;

namespace Velranex.Tag.Views.Components.Plugins
{
    /// <summary>
    /// Tag filter for relationsgrid
    /// </summary>
    public class UserRelationshipTagIdGridFilter : UIDataGridFilterFieldPluginBase<UserRelationship>
    {
        [Inject] private ITagService tagService { get; set; }
        [Inject] private ILocalizationService localization { get; set; }

        public override Func<IReadOnlyDictionary<string, Core.Models.UI.UiSettingsModel>, object> UiSettingsSelector => CreateUiSettingsSelector<Models.UI.TagUiSettingsModel>(x => x?.PatientTag);
        /// <summary>
        /// context is the grid's current filter value for this field and is bound as SelectedValue;
        /// null means no tag is selected, and Clearable lets the user return to that state.
        /// </summary>
        public override RenderFragment<int?> FilterFieldRenderer => context => __builder =>
        {
            __builder.OpenComponent<Autocomplete<int?, Models.Tag>>(0);
            __builder.AddAttribute(1, "Clearable", true);
            // The field's value is the EntryId, not the tag object, so the filter works on tag
            // ids.
            __builder.AddAttribute(2, "ValuePropertySelector", (Func<Models.Tag, int?>)(x => x.EntryId));
            __builder.AddAttribute(3, "SelectionMode", VelranexSelectionMode.Single);
            __builder.AddAttribute(4, "SelectedValue", context);
            __builder.AddAttribute(5, "SelectedValueChanged", EventCallback.Factory.Create<int?>(this, ChangedSelectedTagId));
            __builder.AddAttribute(6, "SearchFunc", (Func<string, Task<IEnumerable<Models.Tag>>>)SearchTag);
            __builder.AddAttribute(7, "Label", localization.GetString<TagLanguageModel>(x => x.Plugins.Tag));
            __builder.AddAttribute(8, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
            __builder.AddAttribute(9, "ToStringFunc", (Func<Models.Tag, string>)(x => localization.GetString(x.Name)));
            __builder.AddAttribute(10, "Variant", Variant.Outlined);
            __builder.AddAttribute(11, "Margin", Margin.Dense);
            __builder.CloseComponent();
        };

        /// <summary>
        /// Function is invoked when the tag selection is changed.
        /// </summary>
        private async Task ChangedSelectedTagId(int? id)
        {
            // Forwards the id unchanged, including null when the selection is cleared, to the base
            // class callback so the grid can update its filter.
            await SelectElementIdChanged.InvokeAsync(id);
        }

        /// <summary>
        /// Function is invoked when the tag autocomplete searches for results.
        /// </summary>
        private async Task<IEnumerable<Models.Tag>> SearchTag(string input)
        {
            QueryObject qObj = new QueryObject();
            // A null or empty input adds no Name filter, so the query returns up to 20 tags with
            // no name restriction.
            if (!string.IsNullOrEmpty(input))
                qObj.AddFilter("Name", input, FilterType.Contains);

            // The limit of 20 applies whether or not a name filter was added.
            qObj.AddLimit(20);

            return await tagService.Get(qObj);
        }

        
        /// <summary>
        /// Function loads tag from Ids.
        /// </summary>
        private async Task<IEnumerable<Models.Tag>> LoadList(IEnumerable<int> ids)
        {
            // Matches every tag whose EntryId appears in ids, with one query for the whole set.
            QueryObject qObj = QueryObject.CreateNew()
                .AddFilter("EntryId", ids, FilterType.InList);

            return await tagService.Get(qObj);
        }
    }
}
