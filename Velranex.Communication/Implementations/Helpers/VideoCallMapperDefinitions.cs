/*
 * Registers AutoMapper maps for video calls. Room and participant models map to request DTOs for
 * sending, and room, participant, join, event and room header responses map back to models.
 */
using AutoMapper;
using Velranex.Communication.Dtos.Request.VideoCall;
using Velranex.Communication.Dtos.Response.VideoCall;
using Velranex.Communication.Models.VideoCall;

namespace Velranex.Communication.Implementations.Helpers;

public class VideoCallMapperDefinitions : Profile
{
    public VideoCallMapperDefinitions()
    {
        CreateMap<VideoCallRoom, VideoCallRoomRequest>();
        CreateMap<VideoCallParticipant, VideoCallParticipantRequest>();

        CreateMap<VideoCallRoomResponse, VideoCallRoom>();
        CreateMap<VideoCallParticipantResponse, VideoCallParticipant>();
        
        CreateMap<JoinVideoCallRoomResponse, JoinVideoCallRoom>();
        
        CreateMap<VideoCallEventResponse, VideoCallEvent>();
        
        CreateMap<VideoCallRoomHeaderResponse, VideoCallRoomHeader>();
    }
}
