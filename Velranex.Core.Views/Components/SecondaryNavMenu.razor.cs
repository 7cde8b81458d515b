/*
 * Renders the secondary navigation menu as a MudNavMenu with up to four kinds of entries: a
 * profile link, user guide links, an impressum link and a logout action. The menu's content
 * depends on the UiElement base. RenderInCurrentScope can empty the whole menu, and
 * ShouldRenderElement, queried with a selector over CoreUiSettingsModel, decides whether the
 * impressum entry appears. The user guide entries come from the UserGuidesPath parameter. Logout
 * calls the authentication service first and raises UserLoggedOut through the cascaded event
 * manager only when that call reports success.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.EventManager;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velranex.Core.Views.Components
{
    /// <summary>
    /// The secondary nav menu of the application
    /// </summary>
    public class SecondaryNavMenu : UiElement
    {
        #region Overriden
        /// <inheritdoc />
        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector => CreateUiSettingsSelector<CoreUiSettingsModel>(x => x);
        #endregion

        #region Rendering
        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The outer MudNavMenu is always emitted. Only its content is conditional.
            builder.OpenComponent<MudNavMenu>(0);
            builder.AddAttribute(1, "Margin", Margin.Dense);
            builder.AddAttribute(2, "Color", Color.Secondary);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(menu =>
            {
                // Returning here leaves the menu's child content empty, so none of the entries
                // below render in this scope.
                if (!RenderInCurrentScope)
                {
                    return;
                }

                //Profile
                menu.OpenComponent<MudNavLink>(4);
                menu.AddAttribute(5, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 12c2.21 0 4-1.79 4-4s-1.79-4-4-4-4 1.79-4 4 1.79 4 4 4zm0 2c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>");
                // The relative "./profile" is resolved against the document's base URI, not
                // against the current page path.
                menu.AddAttribute(6, "Href", "./profile");
                menu.AddAttribute(7, "ChildContent", (RenderFragment)(link =>
                {
                    link.OpenComponent<MudText>(8);
                    link.AddAttribute(9, "Typo", Typo.input);
                    link.AddAttribute(10, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(11, localization.GetString<CoreLanguageModel>(x => x.Menu.Profile));
                    }));
                    link.CloseComponent();
                }));
                menu.CloseComponent();

                //User guides
                if (UserGuidesPath != null && UserGuidesPath.Count != 0)
                {
                    // Each dictionary key is used as a link URL and each value as its label. A
                    // null or empty dictionary adds no guide entry. With more than one entry, a
                    // group titled with the upper-cased localized UserGuide text lists every value
                    // as its own link. For example, {"a.pdf":"Admin","b.pdf":"User"} gives a group
                    // with the links "Admin" and "User". With exactly one entry, a single link is
                    // shown instead, and its label is the localized title, so that entry's value
                    // is ignored.
                    if (UserGuidesPath.Count > 1)
                    {
                        menu.OpenComponent<MudNavGroup>(12);
                        // ToUpper uses the current culture's casing rules on the localized text.
                        menu.AddAttribute(13, "Title", localization.GetString<CoreLanguageModel>(x => x.Menu.UserGuide).ToUpper());
                        menu.AddAttribute(14, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 17h-2v-2h2v2zm2.07-7.75l-.9.92C13.45 12.9 13 13.5 13 15h-2v-.5c0-1.1.45-2.1 1.17-2.83l1.24-1.26c.37-.36.59-.86.59-1.41 0-1.1-.9-2-2-2s-2 .9-2 2H8c0-2.21 1.79-4 4-4s4 1.79 4 4c0 .88-.36 1.68-.93 2.25z\"/>");
                        menu.AddAttribute(15, "ChildContent", (RenderFragment)(group =>
                        {
                            // The loop reuses sequence numbers 16–33 for every item and sets no
                            // key, so Blazor matches the links by position when the dictionary
                            // changes between renders.
                            foreach (var path in UserGuidesPath)
                            {
                                group.OpenComponent<MudNavLink>(16);
                                // An empty svg element is passed as the icon of each link inside
                                // the group.
                                group.AddAttribute(17, "Icon", "<svg></svg>");
                                group.AddAttribute(18, "Href", path.Key);
                                // Target "_blank" opens the guide in a new browsing context, so
                                // the application page stays open.
                                group.AddAttribute(19, "Target", "_blank");
                                group.AddAttribute(20, "ChildContent", (RenderFragment)(link =>
                                {
                                    link.OpenComponent<MudText>(21);
                                    link.AddAttribute(22, "Typo", Typo.input);
                                    link.AddAttribute(23, "ChildContent", (RenderFragment)(text =>
                                    {
                                        text.AddContent(24, path.Value);
                                    }));
                                    link.CloseComponent();
                                }));
                                group.CloseComponent();
                            }
                        }));
                        menu.CloseComponent();
                    }
                    else
                    {
                        menu.OpenComponent<MudNavLink>(25);
                        menu.AddAttribute(26, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 17h-2v-2h2v2zm2.07-7.75l-.9.92C13.45 12.9 13 13.5 13 15h-2v-.5c0-1.1.45-2.1 1.17-2.83l1.24-1.26c.37-.36.59-.86.59-1.41 0-1.1-.9-2-2-2s-2 .9-2 2H8c0-2.21 1.79-4 4-4s4 1.79 4 4c0 .88-.36 1.68-.93 2.25z\"/>");
                        // First() cannot throw here, because this branch is reached only when
                        // Count is exactly 1.
                        menu.AddAttribute(27, "Href", UserGuidesPath.First().Key);
                        menu.AddAttribute(28, "Target", "_blank");
                        menu.AddAttribute(29, "ChildContent", (RenderFragment)(link =>
                        {
                            link.OpenComponent<MudText>(30);
                            link.AddAttribute(31, "Typo", Typo.input);
                            link.AddAttribute(32, "ChildContent", (RenderFragment)(text =>
                            {
                                text.AddContent(33, localization.GetString<CoreLanguageModel>(x => x.Menu.UserGuide).ToUpper());
                            }));
                            link.CloseComponent();
                        }));
                        menu.CloseComponent();
                    }
                }

                //Impressum
                if (ShouldRenderElement<CoreUiSettingsModel>(x => x.Impressum))
                {
                    // This entry appears only when ShouldRenderElement returns true for the
                    // Impressum setting of CoreUiSettingsModel.
                    menu.OpenComponent<MudNavLink>(34);
                    menu.AddAttribute(35, "Icon", "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M14,2H6C4.9,2,4,2.9,4,4v16c0,1.1,0.9,2,2,2h12c1.1,0,2-0.9,2-2V8L14,2z M12,10c1.1,0,2,0.9,2,2c0,1.1-0.9,2-2,2s-2-0.9-2-2 C10,10.9,10.9,10,12,10z M16,18H8v-0.57c0-0.81,0.48-1.53,1.22-1.85C10.07,15.21,11.01,15,12,15c0.99,0,1.93,0.21,2.78,0.58 C15.52,15.9,16,16.62,16,17.43V18z\"/>");
                    menu.AddAttribute(36, "Href", "./impressum");
                    menu.AddAttribute(37, "ChildContent", (RenderFragment)(link =>
                    {
                        link.OpenComponent<MudText>(38);
                        link.AddAttribute(39, "Typo", Typo.input);
                        link.AddAttribute(40, "ChildContent", (RenderFragment)(text =>
                        {
                            text.AddContent(41, localization.GetString<CoreLanguageModel>(x => x.Pages.Impressum.Title));
                        }));
                        link.CloseComponent();
                    }));
                    menu.CloseComponent();
                }

                //Logout
                menu.OpenComponent<MudNavLink>(42);
                menu.AddAttribute(43, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17 7l-1.41 1.41L18.17 11H8v2h10.17l-2.58 2.58L17 17l5-5zM4 5h8V3H4c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h8v-2H4V5z\"/>");
                // Wrapping Logout as Func<Task> picks the async overload of the factory, so the
                // framework awaits the whole logout before it re-renders this component.
                menu.AddAttribute(44, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(Logout)));
                menu.AddAttribute(45, "ChildContent", (RenderFragment)(link =>
                {
                    link.OpenComponent<MudText>(46);
                    link.AddAttribute(47, "Typo", Typo.input);
                    link.AddAttribute(48, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(49, localization.GetString<CoreLanguageModel>(x => x.Menu.Logout));
                    }));
                    link.CloseComponent();
                }));
                menu.CloseComponent();
            }));
            builder.CloseComponent();
        }
        #endregion

        #region Cascaded Values And Parameters
        /// <summary>
        /// The custom event manager of the application
        /// </summary>
        [CascadingParameter]
        private EventManager.EventManager Manager { get; set; } = default!;

        /// <summary>
        /// (Optional) Adds a user guide nav item, with this path
        /// </summary>
        [Parameter]
        public Dictionary<string, string> UserGuidesPath { get; set; } = null!;
        #endregion

        #region Injectables
        /// <summary>
        /// Authentication service
        /// </summary>
        [Inject]
        private IAuthenticationService authentication { get; set; } = default!;

        /// <summary>
        /// The localization service
        /// </summary>
        [Inject]
        private ILocalizationService localization { get; set; } = default!;

        /// <summary>
        /// Url navigation service
        /// </summary>
        [Inject]
        private NavigationManager navigationManager { get; set; } = default!;
        #endregion

        #region Private Methods
        /// <summary>
        /// Performs a logout on click
        /// </summary>
        /// <returns>A task</returns>
        private async Task Logout()
        {
            // If authentication.Logout returns false, no event is raised and the component does
            // nothing more. Only a successful logout reaches the listeners of the event manager.
            if (await authentication.Logout())
            {
                //Notify the whole application that the user has logged out, such that events and listeners can do cleanups
                await Manager.RaiseEvent(EventType.UserLoggedOut);
            }
        }
        #endregion
    }
}
