using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.Bases
{
    /// <summary>
    /// Disease reference entry with its ICD code.
    /// </summary>
    public class Disease : NamedEntity
    {
        public DataSource SourceName { get; set; }

        public string IcdCode { get; set; }
    }
}
