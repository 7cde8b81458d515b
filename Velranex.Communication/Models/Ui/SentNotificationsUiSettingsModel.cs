/*
 * Holds the user display properties for the senders and recipients of sent notifications, plus the
 * screen's UI operations; every list starts null.
 */
using Velranex.Core.Shared.UI;
using Velranex.Core.Shared.User;
using System.Collections.Generic;

namespace Velranex.Communication.Models.Ui
{
    public class SentNotificationsUiSettingsModel
    {
        public List<UserDisplayProperty> SenderProperties { get; set; }
        public List<UserDisplayProperty> RecipientProperties { get; set; }
        public List<UiOperation> Operations { get; set; }
    }
}
