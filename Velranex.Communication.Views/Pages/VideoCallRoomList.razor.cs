/*
 * Routes /video-call-room-list to an authorized page inside AuthorizedLayout. The page renders the
 * VideoCall room list component, or redirects to ./index when RenderInCurrentScope is false. Its
 * settings selector points the base class at the VideoCall section of the communication UI
 * settings.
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

namespace Velranex.Communication.Views.Pages;

[Route("/video-call-room-list")]
[Authorize]
[Layout(typeof(AuthorizedLayout))]
public class VideoCallRoomList : UiElement
{
    [Inject] private NavigationManager navigationManager { get; set; } = null!;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (RenderInCurrentScope)
        {
            // The component name is qualified because this page class is also named
            // VideoCallRoomList, so the unqualified name would make the page render itself.
            builder.OpenComponent<Components.VideoCall.VideoCallRoomList>(0);
            builder.CloseComponent();
            return;
        }

        navigationManager.NavigateTo("./index");
    }

    /// <inheritdoc/>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object?> UiSettingsSelector => CreateUiSettingsSelector<CommunicationUiSettingsModel>(x => x?.VideoCall);
}
