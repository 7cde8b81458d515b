using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Eeszt
{
    /// <summary>
    /// Product type code entry of the national e-health service with its validity window.
    /// </summary>
    public class EesztProductType : NamedEntity
    {
        public string Code { get; set; }

        public DateTimeOffset? PublishedAt { get; set; }

        public DateTimeOffset ValidFrom { get; set; }

        public DateTimeOffset? ValidTo { get; set; }
    }
}
