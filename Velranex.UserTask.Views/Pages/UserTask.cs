/*
 * Serves /usertask as a UserTaskDataGrid with the localized UserTasks header, ShowAssignee true,
 * IsOwnTask false and no UserId. This differs from the own-task page, which passes the current
 * user's id and turns ShowAssignee off. A false RenderInCurrentScope redirects to ./index, and UI
 * settings come from the UserTask section.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Layouts;
using Velranex.UserTask.Models.Language;
using Velranex.UserTask.Models.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;

namespace Velranex.UserTask.Views.Pages
{
    [Authorize]
    [Route("/usertask")]
    [Layout(typeof(AuthorizedLayout))]
    public class UserTask : UiElement
    {
        [Inject] private NavigationManager navigationManager { get; set; }
        [Inject] private ILocalizationService localization { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (RenderInCurrentScope)
            {
                __builder.OpenComponent<Velranex.UserTask.Views.Components.UserTaskDataGrid>(0);
                __builder.AddAttribute(1, "Header", localization.GetString<UserTaskLanguageModel>(x => x.Menu.UserTasks));
                __builder.AddAttribute(2, "ShowAssignee", true);
                __builder.AddAttribute(3, "IsOwnTask", false);
                __builder.CloseComponent();
            }
            else
            {
                // Nothing is rendered in this branch, so the page is empty until the redirect to
                // the index page finishes.
                navigationManager.NavigateTo("./index");
            }
        }
        /// <summary>
        /// When the settings model is null, the ?. makes this selector yield null instead of
        /// throwing.
        /// </summary>
        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<UserTaskUiSettingsModel>(x => x?.UserTask);
    }
}
