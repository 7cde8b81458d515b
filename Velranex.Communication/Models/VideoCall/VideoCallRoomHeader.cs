/*
 * Summarizes a video call room with its status, whether the user can connect, counts of users and
 * of those in the call, and its times. Unlike VideoCallRoom, its status and timestamps cannot be
 * null.
 */
using Velranex.Communication.Shared.VideoCall;
using Velranex.Core.Models.General.BaseClasses;
using System;

namespace Velranex.Communication.Models.VideoCall
{
    public class VideoCallRoomHeader : DescribedEntity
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
