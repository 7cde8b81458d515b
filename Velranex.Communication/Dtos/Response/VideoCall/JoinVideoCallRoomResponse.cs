using Velranex.Communication.Shared.VideoCall;
using Velranex.Core.Dtos.General;

namespace Velranex.Communication.Dtos.Response.VideoCall
{
    /// <summary>
    /// What the client needs to join a call: the room address, the caller's name and role, and the
    /// call's feature switches.
    /// </summary>
    public class JoinVideoCallRoomResponse : ComputedResponseBase
    {
        public string RoomUrl { get; set; }
        public VideoCallParticipantType ParticipantType { get; set; }
        public int UserId { get; set; }
        public string DisplayName { get; set; }
        public bool AudioOffWhenJoin { get; set; }
        public bool MinimalUi { get; set; }
        public bool VideoOffWhenJoin { get; set; }
        public bool ChatEnabled { get; set; }
        public bool ParticipantListEnabled { get; set; }
        public bool LeaveButtonEnabled { get; set; }
        public bool FloatingSelfViewEnabled { get; set; }
        public bool LowDataEnabled { get; set; }
        public bool AllowScreenshare { get; set; }
        public bool BackgroundTransparent { get; set; }
        public bool SubgridLabelsEnabled { get; set; }
        public bool AllowCameraAccess { get; set; }
    }
}
