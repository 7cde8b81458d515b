/*
 * Carries one room with its participant and event lists. Unlike the list header row, Status and
 * both timestamps are nullable here, and Parameters holds free-form values under string keys.
 */
using System;
using System.Collections.Generic;
using Velranex.Communication.Shared.VideoCall;
using Velranex.Core.Dtos.Base;

namespace Velranex.Communication.Dtos.Response.VideoCall
{
    /// <summary>
    /// A room with its participants and events.
    /// </summary>
    public class VideoCallRoomResponse : DescribedResponseBase
    {
        public List<VideoCallParticipantResponse> Participants { get; set; }
        public int MaxParticipantCount { get; set; }
        /// <summary>
        /// Nullable, so a room can arrive without a status and callers must handle that case.
        /// </summary>
        public VideoCallRoomStatus? Status { get; set; }
        public List<VideoCallEventResponse> Events { get; set; }
        public DateTime? StartTimestamp { get; set; }
        public DateTime? EndTimestamp { get; set; }
        public Dictionary<string, object> Parameters { get; set; }
    }
}
