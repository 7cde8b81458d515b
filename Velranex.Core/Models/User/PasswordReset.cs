namespace Velranex.Core.Models.User
{
    /// <summary>
    /// A new password, given twice, for a reset where the old password is not known.
    /// </summary>
    public class PasswordReset
    {
        public string NewPassword { get; set; }

        public string NewPasswordAgain { get; set; }
    }
}
