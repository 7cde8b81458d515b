/*
 * Renders one level of a navigation menu from a MenuGroup and recurses by rendering another
 * NavMenuGroup for each nested group. Group titles and link texts are resolved through the
 * injected localization service, preferring a plain Name over a NameSelector paired with its
 * language model type. A group is drawn only when it holds a link or a non-empty subgroup, so
 * empty branches disappear from the menu.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq;
using System.Text;
using MudBlazor;
using Velranex.Core.Views.Helpers.Menu;
using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Views.Components.Menu;

public class NavMenuGroup : ComponentBase
{
    [Parameter]
    public MenuGroup? MenuGroup { get; set; }

    /// <summary>
    /// Assumes MenuGroup is set. The check looks one level down: a subgroup with elements passes
    /// here, and its own NavMenuGroup then applies the same check to its children.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (MenuGroup!.Elements.Any(x => x is MenuItem || (x is MenuGroup c && c.Elements.Any())))
        {
            __builder.OpenComponent<MudNavGroup>(0);
            // Title falls back to an empty string when neither Name nor NameSelector is given.
            __builder.AddAttribute(1, "Title", MenuGroup.Name != null
                                ? localization.GetStringOrDefault(MenuGroup.Name)
                                : MenuGroup.NameSelector != null
                                    ? localization.GetString(MenuGroup.NameSelector, MenuGroup.LanguageModelType)
                                    : string.Empty);
            __builder.AddAttribute(2, "Icon", MenuGroup.Icon);
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)(groupBuilder =>
            {
                // Elements that are neither a MenuGroup nor a MenuItem are skipped.
                foreach (var item in MenuGroup.Elements)
                {
                    if (item is MenuGroup c)
                    {
                        groupBuilder.OpenComponent<NavMenuGroup>(4);
                        groupBuilder.AddAttribute(5, "MenuGroup", c);
                        groupBuilder.CloseComponent();
                    }
                    else if (item is MenuItem menuItem)
                    {
                        groupBuilder.OpenComponent<MudNavLink>(6);
                        groupBuilder.AddAttribute(7, "Href", menuItem.Href);
                        groupBuilder.AddAttribute(8, "Icon", menuItem.Icon);
                        groupBuilder.AddAttribute(9, "Target", menuItem.TargetType);
                        groupBuilder.AddAttribute(10, "ForceLoad", menuItem.ForceLoad);
                        groupBuilder.AddAttribute(11, "Disabled", menuItem.Disabled);
                        groupBuilder.AddAttribute(12, "Match", menuItem.Match);
                        // Link text prefers Name, then NameSelector; with neither, the link
                        // renders without text.
                        groupBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(linkBuilder =>
                        {
                            if (menuItem.Name is not null)
                            {
                                linkBuilder.AddContent(14, localization.GetStringOrDefault(menuItem.Name));
                            }
                            else if (menuItem.NameSelector is not null)
                            {
                                linkBuilder.AddContent(15, localization.GetString(menuItem.NameSelector, menuItem.LanguageModelType));
                            }
                        }));
                        groupBuilder.CloseComponent();
                    }
                }
            }));
            __builder.CloseComponent();
        }        
    }

    [Inject]
    private ILocalizationService localization { get; set; }  = null!;
}
