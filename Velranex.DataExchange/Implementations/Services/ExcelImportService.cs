using System.Net.Http.Headers;
using Velranex.Core.Interfaces.Services;
using Velranex.DataExchange.Dtos.Response;
using Velranex.DataExchange.Interfaces.Services;
using Velranex.DataExchange.Models.ExcelImportResult;

namespace Velranex.DataExchange.Implementations.Services
{
    /// <summary>
    /// Client of the "excel_import" endpoint: a multipart POST of the plan id ("PlanId") and the
    /// workbook ("File", with its content type). The answer is the stored import result.
    /// </summary>
    public class ExcelImportService : IExcelImportService
    {
        public const string IMPORT_PATH = "excel_import";
        public const string PLAN_ID_FIELD = "PlanId";
        public const string FILE_FIELD = "File";
        private const string FILE_NAME = "workbook";
        private const string DEFAULT_CONTENT_TYPE = "application/octet-stream";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;

        public ExcelImportService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        public async Task<ExcelImportResult?> ExcelImport(int planId, Stream file, string contentType, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null)
        {
            var fileContent = new StreamContent(file);
            // A browser gives no type for a file it does not know; the part still needs one.
            fileContent.Headers.ContentType = new MediaTypeHeaderValue(string.IsNullOrEmpty(contentType) ? DEFAULT_CONTENT_TYPE : contentType);

            using var content = new MultipartFormDataContent
            {
                { new StringContent(planId.ToString()), PLAN_ID_FIELD },
                { fileContent, FILE_FIELD, FILE_NAME }
            };

            var result = await apiClient.SendAuthenticatedRequest<ExcelImportResultResponse, ExcelImportResult>(
                HttpMethod.Post, new List<string> { IMPORT_PATH }, content);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }
    }
}
