/*
 * Carries a video call room to create or change: its participants, participant limit, status,
 * start and end times and free parameters, in addition to what DescribedRequestBase holds.
 */
using System;
using System.Collections.Generic;
using Velranex.Communication.Shared.VideoCall;
using Velranex.Core.Dtos.Base;

namespace Velranex.Communication.Dtos.Request.VideoCall
{
    /// <summary>
    /// A room to create, or the changed properties of one.
    /// </summary>
    public class VideoCallRoomRequest : DescribedRequestBase
    {
        public List<VideoCallParticipantRequest> Participants { get; set; }
        /// <summary>
        /// Unlike Status and the two timestamps, the limit is not nullable, so every request
        /// carries a value, 0 by default.
        /// </summary>
        public int MaxParticipantCount { get; set; }
        public VideoCallRoomStatus? Status { get; set; }
        public DateTime? StartTimestamp { get; set; }
        public DateTime? EndTimestamp { get; set; }
        public Dictionary<string, object> Parameters { get; set; }
    }
}
