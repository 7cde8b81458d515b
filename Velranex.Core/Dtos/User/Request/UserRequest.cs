/*
 * Carries user account data: username, roles, person name, email, social security number, password
 * and flags, with optional tags to add, a doctor–patient link and a project to join.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.User.Request;

public class UserRequest : RequestBase
{
    public string? Username { get; set; }
    public IEnumerable<string>? Roles { get; set; }
    public string? PersonName { get; set; }
    public string? EmailAddress { get; set; }
    public string? SocialSecurityNumber { get; set; }
    public string? Password { get; set; }
    public IEnumerable<UserFlag>? Flags { get; set; }
    /// <summary>
    /// AddUserTags lists tag ids to add; nothing in this class removes tags.
    /// </summary>
    public List<int>? AddUserTags { get; set; }

    public UserDoctorPatientRelationshipRequest? CreateDoctorPatientRelationship { get; set; }
    public NewUserToProjectRequest? AddToProject { get; set; }
}
