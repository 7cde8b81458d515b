namespace Velranex.Core.Shared.User
{
    /// <summary>
    /// Parameters of a user's participation in a project.
    /// </summary>
    public enum ParticipantParameter
    {
        StartDate,
        EndDate,
        GroupName
    }
}
