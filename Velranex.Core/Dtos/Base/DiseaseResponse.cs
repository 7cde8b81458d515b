/*
 * A disease with a localized name, a required data source and an ICD code that starts empty,
 * tagged Disease.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("Disease")]
    public class DiseaseResponse : BaseResponse
    {
        public LocalizedString Name { get; set; }

        public DataSource SourceName { get; set; }

        public string IcdCode { get; set; } = string.Empty;
    }
}
