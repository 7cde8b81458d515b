/*
 * Serves /bulk-user-task-execution to authorized users as a page that renders only a
 * BulkUserTaskDataGrid, with its header taken from the localized bulk execution menu label. When
 * RenderInCurrentScope is false it renders nothing and redirects to ./index, and its UI settings
 * come from the BulkUserTaskExecution section of the user task settings.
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
    [Route("/bulk-user-task-execution")]
    [Layout(typeof(AuthorizedLayout))]
    public class BulkUserTaskExecution : UiElement
    {
        [Inject] private NavigationManager navigationManager { get; set; }
        [Inject] private ILocalizationService localization { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (RenderInCurrentScope)
            {
                __builder.OpenComponent<Velranex.UserTask.Views.Components.BulkUserTaskDataGrid>(0);
                __builder.AddAttribute(1, "Header", localization.GetString<UserTaskLanguageModel>(x => x.Menu.BulkUserTaskExecution));
                __builder.CloseComponent();
            }
            else
            {
                // No frames are added in this branch, so the page stays blank while the redirect
                // to the index page takes place.
                navigationManager.NavigateTo("./index");
            }
        }
        /// <summary>
        /// The null-conditional makes the selector yield null instead of throwing when no
        /// UserTaskUiSettingsModel is present.
        /// </summary>
        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<UserTaskUiSettingsModel>(x => x?.BulkUserTaskExecution);
    }
}
