/*
 * Registers a user through a creation package id, with fields keyed by plain strings (unlike
 * RegistrationRequest), optional password, roles, tags, relationships to create and a project to
 * join.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.User.Request;

public class UserRegistrationRequest : RequestBase
{
    public int UserCreationPackageId { get; set; }
    public Dictionary<string, object>? RegistrationFields { get; set; }
    public string? Password { get; set; }

    public List<string>? Roles { get; set; }
    public List<int>? TagIds { get; set; }
    public List<CreateUserRelationshipRequest>? CreateRelationships { get; set; }

    public NewUserToProjectRequest? AddToProject { get; set; }
}
