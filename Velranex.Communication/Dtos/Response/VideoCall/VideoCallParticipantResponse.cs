using Velranex.Communication.Shared.VideoCall;
using Velranex.Core.Dtos.General;
using Velranex.Core.Dtos.User.Response;

namespace Velranex.Communication.Dtos.Response.VideoCall
{
    /// <summary>
    /// A user in a room; UserData is filled when the room was asked for with user base data.
    /// </summary>
    public class VideoCallParticipantResponse : ResponseBase
    {
        public int? VideoCallRoomId { get; set; }
        public int UserId { get; set; }
        public UserBaseDataResponse UserData { get; set; }
        public VideoCallParticipantType ParticipantType { get; set; }
    }
}
