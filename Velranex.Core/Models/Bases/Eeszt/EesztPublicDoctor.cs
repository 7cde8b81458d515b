using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Eeszt
{
    /// <summary>
    /// Public doctor entry keyed by stamp number.
    /// </summary>
    public class EesztPublicDoctor : EntityBase
    {
        public string StampNumber { get; set; }

        public string Title { get; set; }

        public string Name { get; set; }

        public string EgTitle { get; set; }

        public string EgName { get; set; }
    }
}
