namespace Velranex.Communication.Shared.VideoCall
{
    /// <summary>
    /// Where a room is in its life: before its start, between start and end, after its end.
    /// </summary>
    public enum VideoCallRoomStatus
    {
        Scheduled,
        InProgress,
        Finished
    }
}
