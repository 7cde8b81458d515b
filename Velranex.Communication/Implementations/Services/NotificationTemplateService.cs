/*
 * Create, read, update, delete and count operations for notification templates against the
 * notification_template backend resource. Each call sends an authenticated request through the API
 * client and hands the result with the four callbacks to the error service. Writers map the
 * template model to a request DTO with AutoMapper and return null on failure. The list reader
 * returns an empty list on failure, and the single-item reader is built on top of it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using Velranex.Communication.Dtos.Request;
using Velranex.Communication.Dtos.Response;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Communication.Implementations.Services
{
  public class NotificationTemplateService: INotificationTemplateService
  {
    /// <summary>
    /// Root segment for all template endpoints. It differs from the "template" segment used by the
    /// notification send path.
    /// </summary>
    public const string TEMPLATE_PATH_PART = "notification_template";
    public const string COUNT_PATH = "count";

    private readonly IAuthenticatedApiClientServiceV2 authenticatedApiClientService;
    private readonly IErrorService errorService;
    private readonly IMapper mapper;
    public NotificationTemplateService(IAuthenticatedApiClientServiceV2 authenticatedApiClientService, IErrorService errorService, IMapper mapper)
    {
      this.authenticatedApiClientService = authenticatedApiClientService;
      this.errorService = errorService;
      this.mapper = mapper;
    }

    /// <summary>
    /// Creates a notificationTemplate
    /// </summary>
    public async Task<WriteNotificationTemplate> CreateNotificationTemplate(NotificationTemplateModel template, 
      BackendResultDelegate onSuccess = null,
      BackendResultDelegate onLogicError = null, 
      BackendResultDelegate onSyntaxError = null, 
      BackendResultDelegate onUnspecifiedError = null)
    {
      // The model is mapped explicitly from source to destination type, so AutoMapper needs a
      // matching map for this pair.
      var postObject = mapper.Map<NotificationTemplateModel, NotificationTemplateRequest>(template);
      var response = await authenticatedApiClientService.SendAuthenticatedJsonRequest<WriteNotificationTemplateResponse, WriteNotificationTemplate>(
                    method: HttpMethod.Post,
                    path: new List<string> { TEMPLATE_PATH_PART },
                    postParams: postObject);

      await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

      // Null is returned both on failure and on a successful response without a body, so callers
      // cannot tell these apart from the return value alone.
      if (response.IsSuccessful && response.Data != null)
      {
        return response.Data;
      }

      return null;
    }
    
    /// <summary>
    /// Get NotificationTemplate
    /// </summary>
    public async Task<List<NotificationTemplateModel>> GetNotificationTemplates(QueryObject query = null,
      BackendResultDelegate onSuccess = null,
      BackendResultDelegate onLogicError = null,
      BackendResultDelegate onSyntaxError = null,
      BackendResultDelegate onUnspecifiedError = null)
    {
      // A null query sends no query parameters, so all templates the backend returns are listed.
      var result =
        await authenticatedApiClientService
          .SendAuthenticatedRequest<List<NotificationTemplateResponse>, List<NotificationTemplateModel>>(
            method: HttpMethod.Get,
            path: new List<string> {TEMPLATE_PATH_PART},
            queryParams: query?.GetQueryParams());

      await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
      
      if (result.IsSuccessful && result.Data != null)
      {
        return result.Data;
      }

      // An empty list instead of null lets GetNotificationTemplateById call SingleOrDefault safely
      // on failure.
      return new List<NotificationTemplateModel>();
    }
    
    /// <summary>
    /// Get one NotificationTemplate
    /// </summary>
    public async Task<NotificationTemplateModel> GetNotificationTemplateById(int templateId,
      BackendResultDelegate onSuccess = null,
      BackendResultDelegate onLogicError = null,
      BackendResultDelegate onSyntaxError = null,
      BackendResultDelegate onUnspecifiedError = null)
    {
      // Reuses the list endpoint with an EntryId filter rather than calling a by-id path.
      var query = new QueryObject().AddFilter("EntryId", templateId);
      var result = await GetNotificationTemplates(query,
        onSuccess: onSuccess, 
        onLogicError: onLogicError, 
        onSyntaxError: onSyntaxError , 
        onUnspecifiedError: onUnspecifiedError);
      // Yields null when nothing matches. SingleOrDefault throws InvalidOperationException if the
      // filter ever returns more than one template.
      return result.SingleOrDefault();
    }

    /// <summary>
    /// Edit NotificationTemplate
    /// </summary>
    public async Task<WriteNotificationTemplate> EditNotificationTemplate(int templateId, NotificationTemplateModel template, 
      BackendResultDelegate onSuccess = null,
      BackendResultDelegate onLogicError = null, 
      BackendResultDelegate onSyntaxError = null, 
      BackendResultDelegate onUnspecifiedError = null)
    {
      // Sent as PATCH to notification_template/{templateId} with the fully mapped model as the
      // body. For example, id 7 addresses notification_template/7.
      var postObject = mapper.Map<NotificationTemplateModel, NotificationTemplateRequest>(template);
      var response = await authenticatedApiClientService.SendAuthenticatedJsonRequest<WriteNotificationTemplateResponse, WriteNotificationTemplate>(
                    method: HttpMethod.Patch,
                    path: new List<string> { TEMPLATE_PATH_PART, templateId.ToString() },
                    postParams: postObject);

      await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

      if (response.IsSuccessful && response.Data != null)
      {
        return response.Data;
      }

      return null;
    }

    /// <summary>
    /// Delete NotificationTemplateById
    /// </summary>
    public async Task<bool> DeleteNotificationTemplateById(int templateId, 
      BackendResultDelegate onSuccess = null,
      BackendResultDelegate onLogicError = null, 
      BackendResultDelegate onSyntaxError = null, 
      BackendResultDelegate onUnspecifiedError = null)
    {
      // No body is sent; the id in the path alone selects the template to delete.
      var response = await authenticatedApiClientService.SendAuthenticatedRequest(
        method: HttpMethod.Delete,
        path: new List<string> { TEMPLATE_PATH_PART, templateId.ToString() });

      await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

      return response.IsSuccessful;
    }

    /// <summary>
    /// Calls the backend endpoint to get the count of the query
    /// </summary>
    public async Task<long> GetCount(QueryObject query = null,
      Core.Interfaces.Services.BackendResultDelegate onSuccess = null,
      Core.Interfaces.Services.BackendResultDelegate onLogicError = null,
      Core.Interfaces.Services.BackendResultDelegate onSyntaxError = null,
      Core.Interfaces.Services.BackendResultDelegate onUnspecifiedError = null)
    {
      var response = await authenticatedApiClientService.SendAuthenticatedRequest<long, long>(
        method: HttpMethod.Get,
        path: new List<string> { TEMPLATE_PATH_PART, COUNT_PATH },
        queryParams: query?.GetQueryParams());

      await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

      // Returned without checking IsSuccessful, so a failed call yields whatever Data holds rather
      // than an explicit fallback.
      return response.Data;
    }
  }
}
