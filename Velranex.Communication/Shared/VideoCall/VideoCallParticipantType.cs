namespace Velranex.Communication.Shared.VideoCall
{
    /// <summary>
    /// Role of a participant in a video call room.
    /// </summary>
    public enum VideoCallParticipantType
    {
        User,
        Host
    }
}
