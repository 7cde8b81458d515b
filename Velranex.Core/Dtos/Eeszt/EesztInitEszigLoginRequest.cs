/*
 * Names the organization nickname and a redirect URL for an Eszig login.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class EesztInitEszigLoginRequest
    {
        public string OrganizationNickname { get; set; }

        public string RedirectUrl { get; set; }
    }
}
