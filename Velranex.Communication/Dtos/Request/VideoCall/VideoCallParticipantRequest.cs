using Velranex.Communication.Shared.VideoCall;

namespace Velranex.Communication.Dtos.Request.VideoCall
{
    /// <summary>
    /// Adds a user to a room in a role.
    /// </summary>
    public class VideoCallParticipantRequest
    {
        public int? VideoCallRoomId { get; set; }
        public int UserId { get; set; }
        public VideoCallParticipantType ParticipantType { get; set; }
    }
}
