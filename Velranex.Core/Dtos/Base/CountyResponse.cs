/*
 * A county with a localized name and a required data source value, tagged County.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("County")]
    public class CountyResponse : BaseResponse
    {
        public LocalizedString Name { get; set; }

        public DataSource SourceName { get; set; }
    }
}
