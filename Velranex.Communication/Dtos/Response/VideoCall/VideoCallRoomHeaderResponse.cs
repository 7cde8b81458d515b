using System;
using Velranex.Communication.Shared.VideoCall;
using Velranex.Core.Dtos.Base;

namespace Velranex.Communication.Dtos.Response.VideoCall
{
    /// <summary>
    /// A room's list row: status, counts, time window, and whether the caller can connect now.
    /// </summary>
    public class VideoCallRoomHeaderResponse : DescribedResponseBase
    {
        public VideoCallRoomStatus Status { get; set; }
        public bool CanConnect { get; set; }
        public int UserCount { get; set; }
        public int CurrentyInCallCount { get; set; }
        public int MaxParticipantCount { get; set; }
        public DateTime StartTimestamp { get; set; }
        public DateTime EndTimestamp { get; set; }
    }
}
