/*
 * Marks the cascaded sent notification as seen on first initialization, through the notification
 * service, and mirrors that on the local model.
 */
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Core.Interfaces.Services;
using Microsoft.AspNetCore.Components;

namespace Velranex.Communication.Views.Components.IncomingNotification;

public partial class IncomingNotificationView : ComponentBase
{
    [Inject] private ILocalizationService localization { get; set; } = null!;
    [Inject] private INotificationService notificationService { get; set; } = null!;
    [CascadingParameter] public SentNotificationPart notification { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        if (!notification.Seen)
        {
            await notificationService.NotificationSetSeen(default, notification.SentNotificationEntryId);
            // Set only after the awaited call returns, so a failed call leaves Seen false.
            notification.Seen = true;
        }
    }
}
