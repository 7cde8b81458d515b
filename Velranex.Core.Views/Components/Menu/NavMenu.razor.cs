/*
 * Builds a MudBlazor navigation menu from menu elements that modules supply through static
 * delegates, and rebuilds it on each ScopeChanged event. A rebuild awaits every delegate in
 * registration order, merges their groups, and drops items that ShouldRenderElement rejects. Each
 * remaining item goes under its group or stays at the top level, then nested groups are attached
 * to their parent groups. The tree is sorted by OrderNumber at every level and rendered through
 * NavMenuGroup and MudNavLink. The menu stays empty until a ScopeChanged callback runs
 * SelectMenuItems.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.EventManager;
using Velranex.Core.Views.Helpers.Menu;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.Menu
{
    public class NavMenu : UiElement
    {
        //Fields

        private List<MenuGroup> menuGroups = new List<MenuGroup>();
        private List<MenuItem> notGroupedItems = new List<MenuItem>();
        private List<MenuElement> displayedMenuElements = new List<MenuElement>();


        // Properties

        public delegate Task<List<MenuElement>> MenuDelegate(IServiceProvider serviceProvider);
        /// <summary>
        /// Static, so every NavMenu instance shares the same registrations; each delegate is called
        /// with this component's injected ServiceProvider.
        /// </summary>
        public static List<MenuDelegate> ModuleMenus { get; } = new List<MenuDelegate>();

        [Inject]
        public IServiceProvider ServiceProvider { get; set; } = null!;

        // Overridden Properties

        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector
                => CreateUiSettingsSelector<CoreUiSettingsModel>(x => x);

        // Startup


        protected override void OnInitialized()
        {
            base.OnInitialized();

            // SelectMenuItems runs only through this callback, and Dispose unregisters it.
            EventManager.RegisterEventCallback(this, EventType.ScopeChanged, SelectMenuItems);
        }

        // Methods

        private async Task SelectMenuItems()
        {
            // Fresh lists on every rebuild keep elements from an earlier scope from piling up.
            displayedMenuElements = new List<MenuElement>();
            notGroupedItems = new List<MenuItem>();
            menuGroups = new List<MenuGroup>();

            foreach (MenuDelegate menuDelegate in ModuleMenus)
            {
                var moduleMenuElements = await menuDelegate(ServiceProvider);
                // Groups are merged with Union, which drops duplicates under MenuGroup's equality;
                // groups are not passed through ShouldRenderElement.
                menuGroups = menuGroups.Union(moduleMenuElements.Where(x => x is MenuGroup).Cast<MenuGroup>())
                    .ToList();

                foreach (var element in moduleMenuElements.Where(x => x is MenuItem).Cast<MenuItem>())
                {
                    if (!ShouldRenderElement(element.UiSettingsSelector, element.UiModelType))
                    {
                        continue;
                    }

                    if (element.GroupId == null)
                    {
                        notGroupedItems.Add(element);
                    }
                    else
                    {
                        // The item's group must come from this delegate or an earlier one,
                        // otherwise First throws.
                        menuGroups.First(x => x.Identifier == element.GroupId).Elements.Add(element);
                    }
                }
            }

            // This runs after all delegates, so a nested group may name a parent group from any
            // module; a missing parent makes First throw.
            foreach (var group in menuGroups.Where(x => x.GroupId != null))
            {
                menuGroups.First(x => x.Identifier == group.GroupId).Elements.Add(group);
            }

            // The top level holds parentless groups first, then ungrouped items, before sorting.
            displayedMenuElements = menuGroups.Where(x => x.GroupId == null).Cast<MenuElement>().Concat(notGroupedItems).ToList();

            displayedMenuElements = OrderMenuItemsRecursive(displayedMenuElements);

            // Requests a render so BuildRenderTree picks up the rebuilt list.
            StateHasChanged();
        }

        private static List<MenuElement> OrderMenuItemsRecursive(List<MenuElement> menuElements)
        {
            // OrderBy is stable, so ties keep their list order. For example, group(2), item(1),
            // item(2) becomes item(1), group(2), item(2).
            menuElements = menuElements.OrderBy(x => x.OrderNumber).ToList();

            menuElements.ForEach(x =>
            {
                if (x is MenuGroup group)
                {
                    // Replaces each group's Elements with its sorted copy, which changes the group
                    // objects in place.
                    group.Elements = OrderMenuItemsRecursive(group.Elements);
                }
            });

            return menuElements;
        }

        [Inject]
        private ILocalizationService localization { get; set; } = null!;

        // Overridden Methods

        public override void Dispose()
        {
            base.Dispose();

            // Stops the event manager from calling back into a disposed component.
            EventManager.UnregisterEventCallback(this, EventType.ScopeChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudNavMenu>(0);
            builder.AddAttribute(1, "Margin", Margin.Dense);
            builder.AddAttribute(2, "Color", Color.Secondary);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(menuBuilder =>
            {
                foreach (var menuElement in displayedMenuElements)
                {
                    if (menuElement is MenuGroup group)
                    {
                        menuBuilder.OpenComponent<NavMenuGroup>(4);
                        menuBuilder.AddAttribute(5, "MenuGroup", group);
                        menuBuilder.CloseComponent();
                    }
                    else if (menuElement is MenuItem item)
                    {
                        menuBuilder.OpenComponent<MudNavLink>(6);
                        menuBuilder.AddAttribute(7, "Href", item.Href);
                        menuBuilder.AddAttribute(8, "Icon", item.Icon);
                        menuBuilder.AddAttribute(9, "Target", item.TargetType);
                        menuBuilder.AddAttribute(10, "ForceLoad", item.ForceLoad);
                        menuBuilder.AddAttribute(11, "Disabled", item.Disabled);
                        menuBuilder.AddAttribute(12, "Match", item.Match);
                        menuBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(linkBuilder =>
                        {
                            // Name takes precedence and is looked up with an empty default;
                            // otherwise NameSelector is resolved against LanguageModelType; if
                            // both are null the link has no text.
                            if (item.Name != null)
                            {
                                linkBuilder.AddContent(14, localization.GetStringOrDefault(item.Name, ""));
                            }
                            else if (item.NameSelector != null)
                            {
                                linkBuilder.AddContent(15, localization.GetString(item.NameSelector, item.LanguageModelType));
                            }
                        }));
                        menuBuilder.CloseComponent();
                    }
                }
            }));
            builder.CloseComponent();
        }
    }
}
