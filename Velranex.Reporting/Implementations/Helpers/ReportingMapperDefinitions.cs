using AutoMapper;
using Velranex.Core.Dtos.Query.Response;
using Velranex.Reporting.Models.Query;

namespace Velranex.Reporting.Implementations.Helpers
{
    /// <summary>
    /// Maps the query template responses onto the Reporting models.
    /// </summary>
    public class ReportingMapperDefinitions : Profile
    {
        public ReportingMapperDefinitions()
        {
            CreateMap<QueryTemplateResponse, QueryTemplate>();
        }
    }
}
