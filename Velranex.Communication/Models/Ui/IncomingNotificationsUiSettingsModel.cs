/*
 * Lists the UI operations for the incoming-notifications screen; the list stays null until it is
 * assigned.
 */
using Velranex.Core.Shared.UI;
using System.Collections.Generic;

namespace Velranex.Communication.Models.Ui
{
    public class IncomingNotificationsUiSettingsModel
    {
        public List<UiOperation> Operations { get; set; }
    }
}
