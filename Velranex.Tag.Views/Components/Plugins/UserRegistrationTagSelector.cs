/*
 * Renders a tag checkbox grid in a dialog form for any package type derived from
 * TaggedPackageBase, with UI settings taken from the PatientTag section. Each render rebuilds the
 * checkbox items from the package's id lists and the tag models in its RELATIONTAGS plugin data,
 * and rewrites SelectedTagIds to match the checked items. Ticking a box recomputes SelectedTagIds
 * from all items and hands the package back through RefreshData. Mandatory tags show checked and
 * disabled, so they stay selected.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Linq.Expressions;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UserCreationPackage;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Plugin;
using Velranex.Tag.Interfaces.Services;
using Velranex.Tag.Models.Language;
using Velranex.Tag.Models.UI;
using TagModel = Velranex.Tag.Models.Tag;

namespace Velranex.Tag.Views.Components.Plugins;

/// <summary>
/// Declares a UserCreationPackage tag selector plugin.
/// </summary>
public class UserRegistrationTagSelector<T> : UIDialogFormFieldPluginBase<T> where T : TaggedPackageBase
{
    /// <inheritdoc />
    public override Func<IReadOnlyDictionary<string, Core.Models.UI.UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<TagUiSettingsModel>(x => x?.PatientTag);
    
    /// <inheritdoc />
    public override RenderFragment<(T, bool)> FormFieldRenderer => (context) => __builder =>
    {
        // Only the package half of the context tuple is used; the bool is ignored here.
        var relation = context.Item1;
        // Runs on every render, so for any non-null package SelectedTagIds is normalised even when
        // nothing is drawn.
        var tagItems = GetTagsFromModel(relation);
        
        // The header and grid are omitted when no id resolves to a known tag model.
        if (relation != null && tagItems.Any())
        {
            __builder.OpenComponent<MudText>(0);
            __builder.AddAttribute(1, "Typo", Typo.body2);
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenElement(3, "strong");
                __builder2.AddContent(4, localization.GetString<TagLanguageModel>(x => x.Plugins.Tags));
                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
            
            __builder.OpenComponent<MudGrid>(5);
            __builder.AddAttribute(6, "ChildContent", (RenderFragment)(__builder2 =>
            {
                foreach (var item in tagItems)
                {
                    __builder2.OpenComponent<MudItem>(7);
                    __builder2.AddAttribute(8, "Style", "display:flex;");
                    // An xs value of 6 out of MudGrid's twelve columns puts two checkboxes per
                    // row.
                    __builder2.AddAttribute(9, "xs", 6);
                    __builder2.AddAttribute(10, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenComponent<MudCheckBox<bool>>(11);
                        __builder3.AddAttribute(12, "Dense", true);
                        __builder3.AddAttribute(13, "Disabled", item.Disabled);
                        __builder3.AddAttribute(14, "Value", item.Checked);
                        // The handler receives a copy of the list that holds the same TagItem
                        // objects, so one item's new Checked value is seen when the selection is
                        // recomputed.
                        __builder3.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool x) => OnCheckedChange(x, item, relation, tagItems.ToList())));
                        __builder3.AddAttribute(16, "ChildContent", (RenderFragment)(__builder4 =>
                        {
                            __builder4.OpenComponent<MudText>(17);
                            __builder4.AddAttribute(18, "Typo", Typo.subtitle2);
                            __builder4.AddAttribute(19, "ChildContent", (RenderFragment)(__builder5 =>
                            {
                                __builder5.AddContent(20, localization.GetString(item.Tag.Name));
                            }));
                            __builder4.CloseComponent();
                        }));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                }
            }));
            __builder.CloseComponent();
        }
    };

    
    /// <summary>
    /// Handles the change of value request in the control.
    /// </summary>
    /// <param name="value">A value indicating new checkbox state.</param>
    /// <param name="templateItem">An item associated with checkbox.</param>
    /// <param name="relation">A relationship model.</param>
    /// <param name="tagItems">Collection of tag items for current user.</param>
    /// <returns>A task.</returns>
    private async Task OnCheckedChange(bool value, TagItem templateItem, T relation, IEnumerable<TagItem> tagItems)
    {
        // Every item, including disabled mandatory ones, is scanned again, so the new selection is
        // the full set of checked ids rather than a toggle of this one. Repeated ids collapse
        // through Distinct.
        templateItem.Checked = value;
        relation.SelectedTagIds = tagItems.Where(x => x.Checked).Select(x => x.Tag.EntryId).Distinct().ToList();

        // Passes the updated package to whoever supplied RefreshData.
        await RefreshData.InvokeAsync(relation);
    }
    
    /// <summary>
    /// Builds items in display order: mandatory tags first, then available ones that are not also
    /// mandatory, each only if RELATIONTAGS holds a model with that EntryId. Example: mandatory
    /// [1], available [1,2,3], selected [3,9] and models for 1 to 3 give item 1 (checked,
    /// disabled), item 2 (unchecked) and item 3 (checked). SelectedTagIds then becomes [1,3].
    /// </summary>
    private IEnumerable<TagItem> GetTagsFromModel(T relation)
    {
        // If RELATIONTAGS is missing or not a tag sequence, tagModels is null, no item is created,
        // and SelectedTagIds is later cleared.
        var tagModels = relation?.GetPluginData("RELATIONTAGS") as IEnumerable<TagModel>;
        
        var tagItems = new List<TagItem>();

        if (relation == null)
        {
            return tagItems;
        }
        
        if (relation.MandatoryTagIds != null)
        {
            foreach (var tagId in relation.MandatoryTagIds)
            {
                var tagModel = tagModels?.Where(x => x.EntryId == tagId).FirstOrDefault();
                
                if (tagModel != null)
                {
                    var item = new TagItem
                    {
                        Tag = tagModel,
                        Checked = true,
                        Disabled = true
                    };

                    tagItems.Add(item);
                }
            }
        }
        
        if (relation.AvailableTagIds != null)
        {
            // Ids that are also mandatory are skipped so a tag is not listed both locked and
            // optional.
            var availableTags = (relation.MandatoryTagIds == null ? relation.AvailableTagIds : relation.AvailableTagIds.Where(i => !relation.MandatoryTagIds.Contains(i)));

            foreach (var tagId in availableTags)
            {
                var tagModel = tagModels?.Where(x => x.EntryId == tagId).FirstOrDefault();
                
                if (tagModel != null)
                {
                    var item = new TagItem
                    {
                        Tag = tagModel,
                        Checked = false,
                        Disabled = false
                    };

                    tagItems.Add(item);
                }
            }
        }
        
        if (relation.SelectedTagIds != null)
        {
            // A previous selection can only tick items already built; ids outside them are
            // ignored.
            foreach (var t in tagItems.Where(t => relation.SelectedTagIds.Contains(t.Tag.EntryId)))
            {
                t.Checked = true;
            }
        }

        // Writes onto the package during rendering: unknown selected ids are dropped and mandatory
        // ids are always included.
        relation.SelectedTagIds = tagItems.Where(t => t.Checked).Select(t => t.Tag.EntryId).Distinct().ToList();

        return tagItems;
    }

    /// <summary>
    /// A local template item class.
    /// </summary>
    private class TagItem
    {
        /// <summary>
        /// Gets or sets tag.
        /// </summary>
        public TagModel Tag { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether control is disabled.
        /// </summary>
        public bool Disabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether control is checked.
        /// </summary>
        public bool Checked { get; set; }
    }

    #region Dependency Injection

    [Inject] private ITagService tagService { get; set; }
    [Inject] private Core.Interfaces.Services.ILocalizationService localization { get; set; }

    #endregion
}
