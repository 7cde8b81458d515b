/*
 * Serves /userrelationshiptype for authorized users. It renders a RelationshipTypeList with no
 * parameters or cascaded values, or navigates to ./index when RenderInCurrentScope is false.
 */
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
    [Route("/userrelationshiptype")]
    [Authorize]
    [Layout(typeof(AuthorizedLayout))]
    public class UserRelationshipType : UiElement
    {
        [Inject] private NavigationManager navigationManager { get; set; } = default!;
        /// <summary>
        /// Each level is null-conditional, so a missing Users, Relationships or RelationshipTypes
        /// section yields null instead of throwing.
        /// </summary>
        public override Func<IReadOnlyDictionary<string, Models.UI.UiSettingsModel>, object> UiSettingsSelector
            => CreateUiSettingsSelector<Models.UI.CoreUiSettingsModel>(x => x?.Users?.Relationships?.RelationshipTypes?.Operations);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!RenderInCurrentScope)
            {
                // Passing false twice navigates without forcing a full page load and adds a
                // history entry rather than replacing the current one.
                navigationManager.NavigateTo("./index", false, false);
                return;
            }

            builder.OpenComponent<RelationshipTypeList>(0);
            builder.CloseComponent();
        }
    }
}
