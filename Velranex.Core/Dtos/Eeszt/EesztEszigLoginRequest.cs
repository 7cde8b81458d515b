/*
 * Carries the RidToken string for an Eszig login.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class EesztEszigLoginRequest
    {
        public string RidToken { get; set; }
    }
}
