namespace Velranex.Communication.Dtos.Request.VideoCall
{
    /// <summary>
    /// Removes a user from a room; the body of a DELETE.
    /// </summary>
    public class RemoveParticipantRequest
    {
        public int RoomId { get; set; }
        public int ParticipantUserId { get; set; }
    }
}
