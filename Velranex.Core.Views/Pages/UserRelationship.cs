/*
 * Serves /userrelationship for authorized users. During initialization it asks the plugin
 * container for plugins registered against the UserRelationship model. It then cascades that list
 * to a RelationshipList. When RenderInCurrentScope is false, it redirects to ./index; its UI
 * settings come from the Users.Relationships section.
 */
using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Models.UserRelationship;
using Velranex.Core.Views.Components;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.UserRelationship;
using Velranex.Core.Views.Layouts;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Velranex.Core.Views.Pages
{
    [Route("/userrelationship")]
    [Authorize]
    [Layout(typeof(AuthorizedLayout))]
    public class UserRelationship : UiElement
    {
        [Inject] private NavigationManager navigationManager { get; set; } = default!;
        [Inject] private IModelPluginContainer modelPluginContainer { get; set; } = default!;

        /// <summary>
        /// Assigned in OnInitialized, which Blazor runs before the first render, so the cascade
        /// never sees an unassigned field from this class.
        /// </summary>
        private IReadOnlyList<IModelPlugin<Models.UserRelationship.UserRelationship>> modelPlugins;

        public override Func<IReadOnlyDictionary<string, Models.UI.UiSettingsModel>, object> UiSettingsSelector
            => CreateUiSettingsSelector<Models.UI.CoreUiSettingsModel>(x => x?.Users?.Relationships);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!RenderInCurrentScope)
            {
                navigationManager.NavigateTo("./index", false, false);
                return;
            }

            // This cascade has no Name, so receivers match it by its exact generic type alone.
            builder.OpenComponent<CascadingValue<IReadOnlyList<IModelPlugin<Models.UserRelationship.UserRelationship>>>>(0);
            builder.AddAttribute(1, "Value", modelPlugins);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(listBuilder =>
            {
                listBuilder.OpenComponent<RelationshipList>(3);
                listBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Queried once per component instance; later changes in the container are not picked
            // up by this page.
            modelPlugins = modelPluginContainer.QueryModelPlugin<Models.UserRelationship.UserRelationship>();
        }
    }
}
