/*
 * Holds one event of a room: its type and time, plus the participant and meeting it belongs to,
 * either of which may be missing.
 */
using System;
using Velranex.Communication.Shared.VideoCall;

namespace Velranex.Communication.Dtos.Response.VideoCall
{
    /// <summary>
    /// One event of a room's history.
    /// </summary>
    public class VideoCallEventResponse
    {
        public VideoCallEventType EventType { get; set; }
        public DateTime Timestamp { get; set; }
        public int? ParticipantId { get; set; }
        public string MeetingId { get; set; }
    }
}
