/*
 * Builds the application's top bar by hand with a RenderTreeBuilder instead of Razor markup. The
 * bar holds a three-column MudGrid: a menu button on the left, a localized title in the middle
 * that links to /index, and an avatar image on the right. Both clickable parts forward their
 * clicks to the parent's ToggleStartMenu and ToggleEndMenu callbacks, so the parent decides what
 * opening or closing a menu means. Each nested RenderFragment lambda gets its own builder and
 * writes its own subtree.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components
{
    /// <summary>
    /// The Main header of the application
    /// </summary>
    public class Header : FendaRaComponentBase
    {
        #region Private And Protected Fields
        /// <summary>
        /// HTML element Id that displays the profile image
        /// </summary>
        private const string PROFILE_PICTURE_ELEMENT_ID = "main-profile-picture-img";

        /// <summary>
        /// The path to the default image
        /// </summary>
        private const string defaultImagePath = "Images/default_profile_pic.png";
        #endregion

        #region Rendering
        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Elevation 0 draws the bar without a shadow, and Dense uses MudBlazor's compact bar
            // height. The sequence numbers passed to each call are fixed literals that Blazor's
            // diffing uses to match frames between renders, so they must not be computed or reused
            // for different elements inside the same builder.
            builder.OpenComponent<MudAppBar>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Dense", true);
            builder.AddAttribute(3, "Class", "py-2");
            // ChildContent must be cast to RenderFragment so the lambda is taken as render content
            // rather than as an ordinary delegate attribute.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(appBar =>
            {
                appBar.OpenComponent<MudGrid>(5);
                appBar.AddAttribute(6, "ChildContent", (RenderFragment)(grid =>
                {
                    //Menu button on the left
                    grid.OpenComponent<MudItem>(7);
                    // The three items share MudGrid's 12 columns. On xs and sm the widths are 2 +
                    // 8 + 2 = 12, which gives the title most of the row. From md upward they are 4
                    // + 4 + 4 = 12, three equal thirds.
                    grid.AddAttribute(8, "xs", 2);
                    grid.AddAttribute(9, "sm", 2);
                    grid.AddAttribute(10, "md", 4);
                    grid.AddAttribute(11, "Class", "d-flex justify-start");
                    grid.AddAttribute(12, "ChildContent", (RenderFragment)(startItem =>
                    {
                        startItem.OpenComponent<MudIconButton>(13);
                        // The icon is passed as inline SVG markup, which MudBlazor renders inside
                        // its own svg element.
                        startItem.AddAttribute(14, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 18h18v-2H3v2zm0-5h18v-2H3v2zm0-7v2h18V6H3z\"/>");
                        startItem.AddAttribute(15, "Color", Color.Inherit);
                        startItem.AddAttribute(16, "Edge", Edge.Start);
                        // The parent-supplied ToggleStartMenu callback is wrapped with this
                        // component as the receiver, so a click runs the parent's handler. If the
                        // parent did not bind it, the click does nothing.
                        startItem.AddAttribute(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleStartMenu));
                        startItem.CloseComponent();
                    }));
                    grid.CloseComponent();

                    //Title in the middle
                    grid.OpenComponent<MudItem>(19);
                    grid.AddAttribute(20, "xs", 8);
                    grid.AddAttribute(21, "sm", 8);
                    grid.AddAttribute(22, "md", 4);
                    grid.AddAttribute(23, "Class", "d-flex justify-center align-content-center");
                    grid.AddAttribute(24, "ChildContent", (RenderFragment)(centerItem =>
                    {
                        centerItem.OpenComponent<MudLink>(25);
                        centerItem.AddAttribute(26, "Class", "align-content-center");
                        centerItem.AddAttribute(27, "Typo", Typo.input);
                        centerItem.AddAttribute(28, "Style", "display:grid;");
                        centerItem.AddAttribute(29, "Underline", Underline.None);
                        // The absolute path "/index" always goes to the index route, whatever the
                        // current page is.
                        centerItem.AddAttribute(30, "Href", "/index");
                        centerItem.AddAttribute(31, "Color", Color.Secondary);
                        centerItem.AddAttribute(32, "ChildContent", (RenderFragment)(link =>
                        {
                            link.OpenComponent<MudText>(33);
                            link.AddAttribute(34, "Align", Align.Center);
                            link.AddAttribute(35, "Typo", Typo.h5);
                            link.AddAttribute(36, "ChildContent", (RenderFragment)(text =>
                            {
                                // The title is looked up on every render through the localization
                                // service, so it follows a language change the next time the
                                // header re-renders.
                                text.AddContent(37, localization.GetString<CoreLanguageModel>(x => x.AuthorizedLayout.Title));
                            }));
                            link.CloseComponent();
                        }));
                        centerItem.CloseComponent();
                    }));
                    grid.CloseComponent();

                    //Profile picture on the right
                    grid.OpenComponent<MudItem>(39);
                    grid.AddAttribute(40, "xs", 2);
                    grid.AddAttribute(41, "sm", 2);
                    grid.AddAttribute(42, "md", 4);
                    grid.AddAttribute(43, "Class", "d-flex justify-end");
                    grid.AddAttribute(44, "ChildContent", (RenderFragment)(endItem =>
                    {
                        endItem.OpenComponent<MudLink>(45);
                        endItem.AddAttribute(46, "Class", "mt-2");
                        // The avatar itself has no handler. The click is caught by the surrounding
                        // MudLink and forwarded to ToggleEndMenu.
                        endItem.AddAttribute(47, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleEndMenu));
                        endItem.AddAttribute(48, "ChildContent", (RenderFragment)(link =>
                        {
                            link.OpenComponent<MudAvatar>(49);
                            link.AddAttribute(50, "Color", Color.Transparent);
                            link.AddAttribute(51, "Size", Size.Medium);
                            link.AddAttribute(52, "ChildContent", (RenderFragment)(avatar =>
                            {
                                avatar.OpenComponent<MudImage>(53);
                                avatar.AddAttribute(54, "ObjectFit", ObjectFit.Cover);
                                // The image always starts with the default picture. The component
                                // itself never changes Src.
                                avatar.AddAttribute(55, "Src", defaultImagePath);
                                // The lower-case "id" is not a MudImage parameter, so it is handed
                                // on as an extra attribute and gives the rendered img a fixed DOM
                                // id.
                                avatar.AddAttribute(56, "id", PROFILE_PICTURE_ELEMENT_ID);
                                avatar.CloseComponent();
                            }));
                            link.CloseComponent();
                        }));
                        endItem.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                appBar.CloseComponent();
            }));
            builder.CloseComponent();
        }
        #endregion

        #region Injectables
        /// <summary>
        /// The UI service
        /// </summary>
        [Inject]
        private IUiService uiService { get; set; } = default!;

        /// <summary>
        /// The current user service
        /// </summary>
        [Inject]
        private IUserService userService { get; set; } = default!;

        /// <summary>
        /// Localization service for the current language
        /// </summary>
        [Inject]
        private ILocalizationService localization { get; set; } = default!;
        #endregion

        #region Cascaded Values And Parameters
        /// <summary>
        /// The custom event manager of the application
        /// </summary>
        [CascadingParameter]
        private EventManager.EventManager EventManager { get; set; } = default!;

        /// <summary>
        /// Callback that is being called when the user is trying to open or close the navigation menu
        /// </summary>
        [Parameter]
        public EventCallback ToggleStartMenu { get; set; }

        /// <summary>
        /// Callback that is being called when the user is trying to open or close the profile menu
        /// </summary>
        [Parameter]
        public EventCallback ToggleEndMenu { get; set; }
        #endregion
    }
}
