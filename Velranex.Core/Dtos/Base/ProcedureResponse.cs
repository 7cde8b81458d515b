/*
 * A procedure entry with its own ProcedureId, a CareType, a localized name, a code that starts
 * empty and a required data source, tagged Procedure.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.Base;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("Procedure")]
    public class ProcedureResponse : BaseResponse
    {
        public int ProcedureId { get; set; }

        public CareType CareType { get; set; }

        public LocalizedString Name { get; set; }

        public string Code { get; set; } = string.Empty;

        public DataSource SourceName { get; set; }
    }
}
