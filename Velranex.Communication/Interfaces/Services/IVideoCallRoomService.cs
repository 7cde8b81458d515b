/*
 * Declares the video call room operations: a header list and a count for a query, one room by id,
 * create, update, delete, adding and removing participants, clearing a room and fetching join
 * details. Unlike the notification services, its callbacks carry nullable annotations, and
 * GetCount and GetHeader require a query. GetById, Create and GetVideoCallJoinDetails return
 * nullable results, so callers must handle null.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Velranex.Communication.Models.VideoCall;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Communication.Interfaces.Services
{
    /// <summary>
    /// Video call rooms: their list headers, the room itself (get, count, create, update, delete),
    /// its participants and the details for joining a call.
    /// </summary>
    public interface IVideoCallRoomService
    {
        /// <summary>
        /// includeUserBaseData defaults to false, so by default the room's participants come
        /// without their user base data.
        /// </summary>
        Task<VideoCallRoom?> GetById(int entryId, bool includeUserBaseData = false, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// The query is required here, unlike the optional query of the notification services.
        /// </summary>
        Task<long> GetCount(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Returns the created room, or null.
        /// </summary>
        Task<VideoCallRoom?> Create(VideoCallRoom entry, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Sends the changed properties of the room; participants never change here.
        /// </summary>
        Task<bool> Update(int entryId, VideoCallRoom oldEntry, VideoCallRoom newEntry, IEnumerable<Expression<Func<VideoCallRoom, object>>>? excludedProperties = null, IEnumerable<string>? additionalExcludedProps = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Takes only the room's id and reports the outcome as a bool.
        /// </summary>
        Task<bool> Delete(int entryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Returns header rows for the list and needs the same kind of query as GetCount.
        /// </summary>
        Task<List<VideoCallRoomHeader>> GetHeader(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Takes a whole participant model. RemoveParticipant below identifies a participant by
        /// room id and user id instead.
        /// </summary>
        Task<bool> AddParticipant(VideoCallParticipant paricipant, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> RemoveParticipant(int roomId, int participantUserId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Acts on a room by its id alone, with no participant argument.
        /// </summary>
        Task<bool> ClearRoom(int roomId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Only a room id is passed, so no user id goes with this call.
        /// </summary>
        Task<JoinVideoCallRoom?> GetVideoCallJoinDetails(int roomId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
