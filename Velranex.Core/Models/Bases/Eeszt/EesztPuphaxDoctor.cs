using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.Bases.Eeszt
{
    /// <summary>
    /// Doctor entry of the PUPHAX database, keyed by stamp number.
    /// </summary>
    public class EesztPuphaxDoctor : EntityBase
    {
        public string StampNumber { get; set; }

        public string ExamId { get; set; }

        public DateTime ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }

        public int? PublishedToId { get; set; }

        public string EesztId { get; set; }
    }
}
