using AutoMapper;
using Velranex.DataExchange.Dtos.Response;
using Velranex.DataExchange.Models.ExcelImportPlan;
using Velranex.DataExchange.Models.ExcelImportResult;

namespace Velranex.DataExchange.Implementations.Helpers
{
    /// <summary>
    /// Maps the DataExchange response DTOs onto the models; the embedded owner uses the Core's
    /// UserBaseData map.
    /// </summary>
    public class DataExchangeMapperDefinitions : Profile
    {
        public DataExchangeMapperDefinitions()
        {
            CreateMap<EntityIdentifierDatasetResponse, EntityIdentifierDataset>();
            CreateMap<SourceDatasetResponse, SourceDataset>();
            CreateMap<ExcelImportPlanResponse, ExcelImportPlan>();
            CreateMap<ExcelImportResultResponse, ExcelImportResult>();
            CreateMap<ExcelImportEntityResultResponse, ExcelImportEntityResult>();
        }
    }
}
