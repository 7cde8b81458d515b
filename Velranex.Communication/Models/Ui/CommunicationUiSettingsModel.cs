/*
 * Extends UiSettingsModel with one settings object for each communication screen, from sent and
 * incoming notifications to templates and video calls. None of them is initialized, so each stays
 * null until it is assigned.
 */
using Velranex.Core.Models.UI;

namespace Velranex.Communication.Models.Ui
{
    public class CommunicationUiSettingsModel : UiSettingsModel
    {
        public SentNotificationsUiSettingsModel SentNotifications { get; set; }
        public IncomingNotificationsUiSettingsModel IncomingNotifications { get; set; }
        public SendNotificationsUiSettingsModel SendNotifications { get; set; }
        public MassSendNotificationsUiSettingsModel MassSendNotifications { get; set; }
        public TemplateManagerUiSettingsModel TemplateManager { get; set; }
        public VideoCallUiSettingsModel VideoCall { get; set; }
    }
}
