/*
 * Routes /sent-notification to a page open only to authorized users, shown inside
 * AuthorizedLayout. When RenderInCurrentScope is true it renders SentNotificationList with no
 * parameters. Otherwise it renders nothing and sends the browser to ./index. Its settings selector
 * gives the base class the SentNotifications section of the communication UI settings.
 */
using System;
using Velranex.Communication.Models.Ui;
using Velranex.Core.Models.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Velranex.Core.Views.Components.Base;
using System.Collections.Generic;
using Velranex.Core.Views.Layouts;
using Velranex.Communication.Views.Components.SentNotification;

namespace Velranex.Communication.Views.Pages;

[Route("/sent-notification")]
[Authorize]
[Layout(typeof(AuthorizedLayout))]
public class SentNotificationManager : UiElement
{
    [Inject] private NavigationManager navigationManager { get; set; } = null!;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (RenderInCurrentScope)
        {
            builder.OpenComponent<SentNotificationList>(0);
            builder.CloseComponent();
            return;
        }

        // The redirect happens while the render tree is being built, and this branch adds no
        // content to the tree.
        navigationManager.NavigateTo("./index");
    }

    /// <inheritdoc/>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object?> UiSettingsSelector => CreateUiSettingsSelector<CommunicationUiSettingsModel>(x => x?.SentNotifications);
}
