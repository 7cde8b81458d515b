/*
 * Carries what a user needs to join a video call room: the room URL, participant type, user id,
 * display name and a set of call options.
 */
using Velranex.Communication.Shared.VideoCall;
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Communication.Models.VideoCall
{
    public class JoinVideoCallRoom : ComputedModel
    {
        public string RoomUrl { get; set; }
        public VideoCallParticipantType ParticipantType { get; set; }
        public int UserId { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// Most options default to true, but AudioOffWhenJoin, BackgroundTransparent and
        /// SubgridLabelsEnabled default to false. With the defaults, VideoOffWhenJoin is true while
        /// AudioOffWhenJoin is false.
        /// </summary>
        public bool AudioOffWhenJoin { get; set; }
        public bool MinimalUi { get; set; } = true;
        public bool VideoOffWhenJoin { get; set; } = true;
        public bool ChatEnabled { get; set; } = true;
        public bool ParticipantListEnabled { get; set; } = true;
        public bool LeaveButtonEnabled { get; set; } = true;
        public bool FloatingSelfViewEnabled { get; set; } = true;
        public bool LowDataEnabled { get; set; } = true;
        public bool AllowScreenshare { get; set; } = true;
        public bool BackgroundTransparent { get; set; }
        public bool SubgridLabelsEnabled { get; set; }
        public bool AllowCameraAccess { get; set; } = true;
    }
}
