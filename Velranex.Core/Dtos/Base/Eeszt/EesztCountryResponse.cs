/*
 * A country entry with a code that starts empty, Alpha2 and Alpha3 codes, a citizenship name and a
 * localized name.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("EesztCountry")]
    public class EesztCountryResponse : BaseResponse
    {
        public string Code { get; set; } = string.Empty;

        public string Alpha2 { get; set; }

        public string Alpha3 { get; set; }

        public string CitizenshipName { get; set; }

        public LocalizedString Name { get; set; }
    }
}
