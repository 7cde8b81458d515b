using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Base;

namespace Velranex.Core.Models.Bases
{
    /// <summary>
    /// Medical procedure reference entry with its code and care type.
    /// </summary>
    public class Procedure : NamedEntity
    {
        public int ProcedureId { get; set; }

        public CareType CareType { get; set; }

        public string Code { get; set; }

        public DataSource SourceName { get; set; }
    }
}
