namespace Velranex.Communication.Shared.VideoCall
{
    /// <summary>
    /// The room a video call page joins; its property name is the page's query parameter
    /// (/video-call?RoomId=N).
    /// </summary>
    public class VideoCallConfiguration
    {
        public int RoomId { get; set; }
    }
}
