/*
 * Holds the user display properties shown for subjects and for recipients on the send screen, plus
 * its UI operations; all three lists start null.
 */
using Velranex.Core.Shared.UI;
using Velranex.Core.Shared.User;
using System.Collections.Generic;

namespace Velranex.Communication.Models.Ui
{
    public class SendNotificationsUiSettingsModel
    {
        public List<UserDisplayProperty> SubjectProperties { get; set; }
        public List<UserDisplayProperty> RecipientProperties { get; set; }
        public List<UiOperation> Operations { get; set; }
    }
}
