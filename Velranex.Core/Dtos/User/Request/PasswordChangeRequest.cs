/*
 * Holds a username with the old and new password; each starts as an empty string.
 */
namespace Velranex.Core.Dtos.User.Request;

public class PasswordChangeRequest
{
    public string Username { get; set; } = string.Empty;
    public string OldPassword { get; set; } = string.Empty;
    public string NewPassword { get; set; } = string.Empty;
}
