using Velranex.Core.Models.Language;

namespace Velranex.Communication.Models.Language
{
    /// <summary>
    /// Text keys of the video call screens; defaults are the property names (followed by the
    /// value for a text that takes one). The nested classes
    /// carry an LM suffix so they do not clash with the VideoCall models.
    /// </summary>
    public class VideoCallLanguageModel : LanguageModelBase
    {
        public string VideoCall { get; set; } = nameof(VideoCall);
        public VideoCallMenuLM Menu { get; set; } = new VideoCallMenuLM();
        public VideoCallRoomFormLM VideoCallRoomForm { get; set; } = new VideoCallRoomFormLM();
        public VideoCallRoomLM VideoCallRoom { get; set; } = new VideoCallRoomLM();
        public VideoCallParticipantLM VideoCallParticipant { get; set; } = new VideoCallParticipantLM();
        public VideoCallEventLM VideoCallEvent { get; set; } = new VideoCallEventLM();
        public VideoCallRoomListLM VideoCallRoomList { get; set; } = new VideoCallRoomListLM();
    }

    /// <summary>
    /// The menu entry of the room list.
    /// </summary>
    public class VideoCallMenuLM
    {
        public string VideoCallRooms { get; set; } = nameof(VideoCallRooms);
    }

    /// <summary>
    /// Titles and messages of the room form and of adding participants.
    /// </summary>
    public class VideoCallRoomFormLM
    {
        public string NewRoom { get; set; } = nameof(NewRoom);
        public string EditRoom { get; set; } = nameof(EditRoom);
        public string EndBeforeStart { get; set; } = nameof(EndBeforeStart);
        public string NoSelectedUser { get; set; } = nameof(NoSelectedUser);
        public string TooManyParticipant { get; set; } = nameof(TooManyParticipant);
    }

    /// <summary>
    /// Field labels of a room.
    /// </summary>
    public class VideoCallRoomLM
    {
        public string Name { get; set; } = nameof(Name);
        public string Description { get; set; } = nameof(Description);
        public string StartTimestamp { get; set; } = nameof(StartTimestamp);
        public string EndTimestamp { get; set; } = nameof(EndTimestamp);
        public string MaxParticipantCount { get; set; } = nameof(MaxParticipantCount);
        public string Status { get; set; } = nameof(Status);
        public string Participants { get; set; } = nameof(Participants);
        public string Events { get; set; } = nameof(Events);
    }

    /// <summary>
    /// Texts of the participant list.
    /// </summary>
    public class VideoCallParticipantLM
    {
        public string Participant { get; set; } = nameof(Participant);
        public string ParticipantType { get; set; } = nameof(ParticipantType);
        public string NoParticipantAdded { get; set; } = nameof(NoParticipantAdded);
    }

    /// <summary>
    /// Texts of the event table.
    /// </summary>
    public class VideoCallEventLM
    {
        public string MeetingId { get; set; } = nameof(MeetingId);
        public string EventType { get; set; } = nameof(EventType);
        public string NoEvent { get; set; } = nameof(NoEvent);
    }

    /// <summary>
    /// Filter and column texts of the room list.
    /// </summary>
    public class VideoCallRoomListLM
    {
        public string StartDateFrom { get; set; } = nameof(StartDateFrom);
        public string StartDateTo { get; set; } = nameof(StartDateTo);
        public string Status { get; set; } = nameof(Status);
        public string RoomNameDescription { get; set; } = nameof(RoomNameDescription);
        public string CurrentParticipantCount { get; set; } = nameof(CurrentParticipantCount);
        public string ParticipantCount { get; set; } = nameof(ParticipantCount);
        public string PeopleWithCount { get; set; } = nameof(PeopleWithCount) + ": {0}";
        public string Connect { get; set; } = nameof(Connect);
    }
}
