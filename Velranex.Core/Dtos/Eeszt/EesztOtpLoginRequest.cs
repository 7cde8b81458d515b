/*
 * Carries a password together with a one-time password.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class EesztOtpLoginRequest
    {
        public string Password { get; set; }

        public string OneTimePassword { get; set; }
    }
}
