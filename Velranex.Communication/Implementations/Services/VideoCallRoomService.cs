/*
 * Calls the backend's video_call endpoints for rooms on top of the generic CRUD service, adding
 * participant, header, clear and join-detail calls. Each call sends an authenticated request built
 * from a list of path segments. It then awaits the error service so that the matching success or
 * error callback runs, and returns a success flag or the received data. Room updates always
 * exclude the participant list, which leaves participant changes to the separate add and remove
 * calls.
 */
using System.Dynamic;
using System.Linq.Expressions;
using AutoMapper;
using Velranex.Communication.Dtos.Request.VideoCall;
using Velranex.Communication.Dtos.Response.VideoCall;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models.VideoCall;
using Velranex.Core.Implementations.Services;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Communication.Implementations.Services;

public class VideoCallRoomService : CrudService
<VideoCallRoom, VideoCallRoomRequest, VideoCallRoomResponse>, IVideoCallRoomService
{
    /// <summary>
    /// These are route segments passed as lists to the API client; for example, ClearRoom for room
    /// 7 sends the segments video_call, clear and 7.
    /// </summary>
    private const string VIDEO_CALL_PATH = "video_call";
    private const string HEADER_PATH = "header";
    private const string PARTICIPANT_PATH = "participant";
    private const string CLEAR_PATH = "clear";
    private const string JOIN_DETAILS_PATH = "join_details";
    /// <summary>
    /// Ties VideoCallRoom to the video_call segment for the base class. The expression body builds
    /// a new dictionary on each read.
    /// </summary>
    protected override Dictionary<Type, string> ModelsToPaths => new() {
        { typeof(VideoCallRoom), VIDEO_CALL_PATH }
    };

    public VideoCallRoomService(
        IAuthenticatedApiClientServiceV2 authenticatedApiClientService,
        IErrorService errorService, IMapper mapper)
        : base(authenticatedApiClientService, errorService, mapper) {
    }

    /// <summary>
    /// Updates meeting room
    /// </summary>
    /// <param name="entryId">Id of the entry to be updated</param>
    /// <param name="oldEntry">old entry, used to determine if update is needed</param>
    /// <param name="newEntry">new entry, used to determine if update is needed</param>
    /// <param name="excludedProperties">Properties which can't be updated</param>
    /// <param name="additionalExcludedProps">Additional properties which can't be updated</param>
    /// <param name="onSuccess">Method which is called when no errors are encountered</param>
    /// <param name="onLogicError">Method which is called when processing issues are encountered</param>
    /// <param name="onSyntaxError">Method which is called when data validation issues are encountered</param>
    /// <param name="onUnspecifiedError">Method which is called when the access is not restricted in case of a non
    /// standard error</param>
    /// <returns>Whether the update was successful or not</returns>
    public override Task<bool> Update(
        int entryId,
        VideoCallRoom oldEntry,
        VideoCallRoom newEntry,
        IEnumerable<Expression<Func<VideoCallRoom, object>>>? excludedProperties = null,
        IEnumerable<string>? additionalExcludedProps = null,
        BackendResultDelegate? onSuccess = null,
        BackendResultDelegate? onLogicError = null,
        BackendResultDelegate? onSyntaxError = null,
        BackendResultDelegate? onUnspecifiedError = null)
    {
        // A null exclusion list becomes empty so that the Participants exclusion can still be
        // appended.
        if (excludedProperties == null)
        {
            excludedProperties = new List<Expression<Func<VideoCallRoom, object?>>>();
        }
        
        // Matches on the expression's text, so an exclusion written with another parameter name,
        // such as p => p.Participants, does not match and a second one is added.
        if (!excludedProperties.Any(x => x.ToString() == "x => x.Participants"))
        {
            // ToList copies the caller's sequence, so the caller's collection is not modified when
            // Participants is appended.
            var excludedPropertiesList = excludedProperties.ToList();
            excludedPropertiesList.Add(x => x.Participants);
            excludedProperties = excludedPropertiesList;
        }
        
        // All callbacks are forwarded unchanged to the base update.
        return base.Update(entryId, oldEntry, newEntry, excludedProperties, additionalExcludedProps, onSuccess, onLogicError,
            onSyntaxError, onUnspecifiedError);
    }
    
    public async Task<List<VideoCallRoomHeader>> GetHeader(
        QueryObject query,
        BackendResultDelegate? onSuccess = null,
        BackendResultDelegate? onLogicError = null,
        BackendResultDelegate? onSyntaxError = null,
        BackendResultDelegate? onUnspecifiedError = null)
    {
        // Sends a GET on the header route with the query's parameters and no body, expecting a
        // list of header responses delivered as VideoCallRoomHeader models.
        var result =
            await AuthenticatedApiClientService
                .SendAuthenticatedRequest<List<VideoCallRoomHeaderResponse>?, List<VideoCallRoomHeader>
                    ?>(
                    HttpMethod.Get,
                    new List<string> { VIDEO_CALL_PATH, HEADER_PATH },
                    null,
                    query.GetQueryParams());

        // The callbacks are awaited before returning, so they have run by the time the caller gets
        // the result.
        await ErrorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError,
            onUnspecifiedError);

        // A failure and a null payload both yield an empty list, so an empty result alone does not
        // tell a failure from having no rooms; only the callbacks do.
        return result.IsSuccessful && result.Data != null ? result.Data : new List<VideoCallRoomHeader>();
    }

    public async Task<bool> AddParticipant(
        VideoCallParticipant paricipant,
        BackendResultDelegate? onSuccess = null,
        BackendResultDelegate? onLogicError = null,
        BackendResultDelegate? onSyntaxError = null,
        BackendResultDelegate? onUnspecifiedError = null)
    {
        // The participant model is converted with the VideoCallParticipant to
        // VideoCallParticipantRequest map and posted as JSON to the participant route.
        var addParticipantRequest = Mapper.Map<VideoCallParticipantRequest>(paricipant);
        var result = await AuthenticatedApiClientService
            .SendAuthenticatedJsonRequest(
                HttpMethod.Post,
                new List<string> { VIDEO_CALL_PATH, PARTICIPANT_PATH },
                addParticipantRequest);

        await ErrorService.ProcessCallbacks(result, onSuccess, onLogicError,
            onSyntaxError, onUnspecifiedError);

        return result.IsSuccessful;
    }

    public async Task<bool> RemoveParticipant(
        int roomId,
        int participantUserId,
        BackendResultDelegate? onSuccess = null,
        BackendResultDelegate? onLogicError = null,
        BackendResultDelegate? onSyntaxError = null,
        BackendResultDelegate? onUnspecifiedError = null)
    {
        // Removal sends the room and user ids in a JSON body on a DELETE to the same participant
        // route that adding uses.
        RemoveParticipantRequest addParticipantRequest  = new RemoveParticipantRequest()
        {
            RoomId = roomId,
            ParticipantUserId = participantUserId,
        };
        
        var result = await AuthenticatedApiClientService
            .SendAuthenticatedJsonRequest(
                HttpMethod.Delete,
                new List<string> { VIDEO_CALL_PATH, PARTICIPANT_PATH },
                addParticipantRequest);

        await ErrorService.ProcessCallbacks(result, onSuccess, onLogicError,
            onSyntaxError, onUnspecifiedError);

        return result.IsSuccessful;
    }
    
    public async Task<bool> ClearRoom(
        int roomId,
        BackendResultDelegate? onSuccess = null,
        BackendResultDelegate? onLogicError = null,
        BackendResultDelegate? onSyntaxError = null,
        BackendResultDelegate? onUnspecifiedError = null)
    {
        // Sends a POST with no body; the room id is the last path segment.
        var result = await AuthenticatedApiClientService
            .SendAuthenticatedRequest(
                HttpMethod.Post,
                new List<string> { VIDEO_CALL_PATH, CLEAR_PATH, roomId.ToString()});
        
        await ErrorService.ProcessCallbacks(result, onSuccess, onLogicError,
            onSyntaxError, onUnspecifiedError);

        return result.IsSuccessful;
    }
    
    public async Task<JoinVideoCallRoom?> GetVideoCallJoinDetails(
        int roomId,
        BackendResultDelegate? onSuccess = null,
        BackendResultDelegate? onLogicError = null,
        BackendResultDelegate? onSyntaxError = null,
        BackendResultDelegate? onUnspecifiedError = null)
    {
        // The room id is the last path segment, after join_details.
        var result =
            await AuthenticatedApiClientService
                .SendAuthenticatedRequest<JoinVideoCallRoomResponse, JoinVideoCallRoom
                    >(
                    HttpMethod.Get,
                    new List<string> { VIDEO_CALL_PATH, JOIN_DETAILS_PATH, roomId.ToString() });

        await ErrorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError,
            onUnspecifiedError);

        // Data is returned whether or not the call succeeded, unlike GetHeader. Callers should
        // treat null as having no join details and rely on the callbacks for the cause.
        return result.Data;
    }
}
