/*
 * Carries a single password string.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class PasswordRequest
    {
        public string Password { get; set; }
    }
}
