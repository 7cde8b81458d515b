/*
 * Adds a user to a project by id, with an optional role name, superior and tag ids, participant
 * parameters of any value type, and a remark.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.User.Request;

public class NewUserToProjectRequest : RequestBase
{
    public int ProjectId { get; set; }
    public string? RoleName { get; set; }
    public IEnumerable<int>? SuperiorIds { get; set; }
    public IEnumerable<int>? TagIds { get; set; }
    public Dictionary<ParticipantParameter, object>? Parameters { get; set; }
    public string? Remark { get; set; }
}
