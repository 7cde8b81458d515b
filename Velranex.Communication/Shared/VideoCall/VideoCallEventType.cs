namespace Velranex.Communication.Shared.VideoCall
{
    /// <summary>
    /// What happened in a room: a participant joined or left, or the meeting started or ended.
    /// </summary>
    public enum VideoCallEventType
    {
        MeetingStarted,
        ParticipantJoined,
        ParticipantLeft,
        MeetingEnded
    }
}
