/*
 * Holds the user display properties shown for call participants and the video call UI operations;
 * both lists start null.
 */
using Velranex.Core.Shared.UI;
using Velranex.Core.Shared.User;
using System.Collections.Generic;

namespace Velranex.Communication.Models.Ui
{
    public class VideoCallUiSettingsModel
    {
        public List<UserDisplayProperty> ParticipantProperties { get; set; }
        public List<UiOperation> Operations { get; set; }
    }
}
