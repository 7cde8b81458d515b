/*
 * Describes a video call room with its participants, events, participant limit, status, start and
 * end times, and free-form parameters keyed by string.
 */
using Velranex.Communication.Shared.VideoCall;
using Velranex.Core.Models.General.BaseClasses;
using System;
using System.Collections.Generic;

namespace Velranex.Communication.Models.VideoCall
{
    public class VideoCallRoom : DescribedEntity
    {
        /// <summary>
        /// Constant filter key with the value "ParticipantIds".
        /// </summary>
        public const string FILTER_PARTICIPANTIDS = "ParticipantIds";

        public List<VideoCallParticipant> Participants { get; set; } = new List<VideoCallParticipant>();
        public int MaxParticipantCount { get; set; }
        public VideoCallRoomStatus? Status { get; set; }
        /// <summary>
        /// Participants and Parameters start as empty collections, but Events has no initializer
        /// and starts null.
        /// </summary>
        public List<VideoCallEvent> Events { get; set; }
        public DateTime? StartTimestamp { get; set; }
        public DateTime? EndTimestamp { get; set; }
        public Dictionary<string, object> Parameters { get; set; } = new Dictionary<string, object>();
    }
}
