namespace Velranex.Core.Models.User
{
    /// <summary>
    /// A user's own password change: the old password and the new one twice.
    /// </summary>
    public class PasswordChange
    {
        public string OldPassword { get; set; }

        public string NewPassword { get; set; }

        public string NewPasswordAgain { get; set; }
    }
}
