/*
 * A sex entry with a localized name and a nullable data source, tagged Sex.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("Sex")]
    public class SexResponse : BaseResponse
    {
        public LocalizedString Name { get; set; }

        public DataSource? SourceName { get; set; }
    }
}
