/*
 * Carries a single one-time password for an MOTP login.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class EesztMotpLoginRequest
    {
        public string OneTimePassword { get; set; }
    }
}
