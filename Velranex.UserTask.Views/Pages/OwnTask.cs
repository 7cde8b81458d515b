/*
 * Serves /owntask as a UserTaskDataGrid that receives the signed-in user's id, with ShowAssignee
 * false and IsOwnTask true. OnInitializedAsync first runs the base initialization, then asks the
 * user service for the current user and stores its EntryId in UserId, which the render passes on
 * to the grid. As on the other task pages, a false RenderInCurrentScope redirects to ./index
 * instead of rendering.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Layouts;
using Velranex.Core.Views.ViewLogic;
using Velranex.UserTask.Interfaces;
using Velranex.UserTask.Models.Language;
using Velranex.UserTask.Models.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velranex.UserTask.Views.Pages
{
    [Authorize]
    [Route("/owntask")]
    [Layout(typeof(AuthorizedLayout))]
    public class OwnTask : UiElement
    {
        [Inject] private NavigationManager navigationManager { get; set; }
        [Inject] private IUserTaskService usertaskService { get; set; }

        [Inject] private PopupService popupService { get; set; }

        [Inject] private IUserService userService { get; set; }
        [Inject] private ILocalizationService localization { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (RenderInCurrentScope)
            {
                __builder.OpenComponent<Velranex.UserTask.Views.Components.UserTaskDataGrid>(0);
                __builder.AddAttribute(1, "Header", localization.GetString<UserTaskLanguageModel>(x => x.Menu.OwnTasks));
                // UserId is null until GetOwnUser has finished. Blazor renders once while
                // OnInitializedAsync is still pending and again after it completes, so the grid
                // can first receive null and then the id.
                __builder.AddAttribute(2, "UserId",UserId);
                __builder.AddAttribute(3, "ShowAssignee", false);
                __builder.AddAttribute(4, "IsOwnTask", true);
                __builder.CloseComponent();
            }
            else
            {
                navigationManager.NavigateTo("./index");
            }
        }

        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<UserTaskUiSettingsModel>(x => x?.OwnTask);

        /// <summary>
        /// Stays null when the user service finds no own user. It is not a route or component
        /// parameter, so in this page only GetOwnUser assigns it.
        /// </summary>
        public int? UserId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Awaited before the user lookup, so the two steps run one after the other and never
            // in parallel.
            await base.OnInitializedAsync();
            await GetOwnUser();
        }

        /// <summary>
        /// Calling this again refreshes UserId, but a null result leaves the previous value in
        /// place rather than clearing it.
        /// </summary>
        public async Task GetOwnUser()
        {
            var ownUser = await userService.GetOwnUser();
            if (ownUser != null)
            {
                UserId = ownUser.EntryId;
            }
        }
    }
}
