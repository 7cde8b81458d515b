/*
 * An age group with integer Low and High bounds, a localized name and an optional data source,
 * tagged AgeGroup.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("AgeGroup")]
    public class AgeGroupRespoonse : BaseResponse
    {
        public int Low { get; set; }

        public int High { get; set; }

        public LocalizedString Name { get; set; }

        public DataSource? SourceName { get; set; }
    }
}
