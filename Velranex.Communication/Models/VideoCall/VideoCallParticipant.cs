/*
 * Links a user to a video call room with a participant type. VideoCallRoomId can be null, so a
 * participant can exist without a room id, while UserId always has a value.
 */
using Velranex.Communication.Shared.VideoCall;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.User;

namespace Velranex.Communication.Models.VideoCall
{
    public class VideoCallParticipant : EntityBase
    {
        public int? VideoCallRoomId { get; set; }
        public int UserId { get; set; }
        public UserBaseData UserData { get; set; }
        public VideoCallParticipantType ParticipantType { get; set; }
    }
}
