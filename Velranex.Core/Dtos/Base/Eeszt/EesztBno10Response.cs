/*
 * An EesztBno10 entry: a code that starts empty, a localized name, a sign string and a sex code.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("EesztBno10")]
    public class EesztBno10Response : BaseResponse
    {
        public string Code { get; set; } = string.Empty;

        public LocalizedString Name { get; set; }

        public string Sign { get; set; }

        /// <summary>
        /// Both age bounds are nullable, so either may be absent.
        /// </summary>
        public int? MaximumAge { get; set; }

        public int? MinimumAge { get; set; }

        public string SexCode { get; set; }
    }
}
