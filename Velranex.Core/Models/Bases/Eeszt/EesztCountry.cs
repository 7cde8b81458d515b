using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Eeszt
{
    /// <summary>
    /// Country entry of the national e-health service with its ISO codes and citizenship name.
    /// </summary>
    public class EesztCountry : NamedEntity
    {
        public string Code { get; set; }

        public string Alpha2 { get; set; }

        public string Alpha3 { get; set; }

        public string CitizenshipName { get; set; }
    }
}
