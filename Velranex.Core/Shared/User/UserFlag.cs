namespace Velranex.Core.Shared.User
{
    /// <summary>
    /// Flags that mark the state of a user account.
    /// </summary>
    public enum UserFlag
    {
        Inactive,
        Locked,
        PasswordChangeRequired
    }
}
