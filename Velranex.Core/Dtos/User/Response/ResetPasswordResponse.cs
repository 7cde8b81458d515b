/*
 * Carries the new password as plain text, empty until set.
 */
namespace Velranex.Core.Dtos.User.Response;

public class ResetPasswordResponse
{
    public string NewPassword { get; set; } = string.Empty;
}
