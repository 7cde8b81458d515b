/*
 * Carries the RidRequestString returned for an Eszig login.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class EesztEszigRidPackageResponse
    {
        public string RidRequestString { get; set; }
    }
}
