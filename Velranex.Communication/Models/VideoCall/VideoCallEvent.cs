/*
 * Records one call event: its type, a DateTime timestamp, the meeting id, an optional participant
 * id and the participant's data.
 */
using Velranex.Communication.Shared.VideoCall;
using Velranex.Core.Models.User;
using System;

namespace Velranex.Communication.Models.VideoCall
{
    public class VideoCallEvent
    {
        public VideoCallEventType EventType { get; set; }
        public DateTime Timestamp { get; set; }
        public int? ParticipantId { get; set; }
        public UserBaseData Participant { get; set; }
        public string MeetingId { get; set; }
    }
}
