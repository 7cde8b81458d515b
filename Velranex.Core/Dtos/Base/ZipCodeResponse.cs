/*
 * A zip code, starting empty, with a localized settlement name, a nullable CountyId and a required
 * data source, tagged ZipCode.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("ZipCode")]
    public class ZipCodeResponse : BaseResponse
    {
        public int? CountyId { get; set; }

        public string ZipCode { get; set; } = string.Empty;

        public LocalizedString SettlementName { get; set; }

        public DataSource SourceName { get; set; }
    }
}
