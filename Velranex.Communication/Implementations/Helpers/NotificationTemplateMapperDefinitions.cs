/*
 * Registers AutoMapper maps for notification templates in both directions. Template,
 * channel-template, validation and write responses become models on the way in. The template model
 * and its e-mail, SMS and push parts become request DTOs on the way out.
 */
using AutoMapper;
using Velranex.Communication.Dtos.Common;
using Velranex.Communication.Dtos.Request;
using Velranex.Communication.Dtos.Response;
using Velranex.Communication.Models;
using Velranex.Communication.Shared;

namespace Velranex.Communication.Implementations.Helpers;

public class NotificationTemplateMapperDefinitions : Profile
{
    public NotificationTemplateMapperDefinitions()
    {
        CreateMap<NotificationTemplateResponse, NotificationTemplateModel>();
        CreateMap<EmailTemplateDto, EmailTemplateModel>();
        CreateMap<SmsTemplateDto, SmsTemplateModel>();
        CreateMap<PushTemplateDto, PushTemplateModel>();
        CreateMap<TemplateValidationResponse, TemplateValidation>();
        // Maps TemplateValidationMessage onto its own type so that validation responses containing
        // these messages can be mapped.
        CreateMap<TemplateValidationMessage, TemplateValidationMessage>();
        CreateMap<NotificationTemplateValidationResponse, NotificationTemplateValidation>();
        CreateMap<WriteNotificationTemplateResponse, WriteNotificationTemplate>();

        CreateMap<NotificationTemplateModel, NotificationTemplateRequest>();
        CreateMap<EmailTemplateModel, EmailTemplateDto>();
        CreateMap<SmsTemplateModel, SmsTemplateDto>();
        CreateMap<PushTemplateModel, PushTemplateDto>();
        CreateMap<PushTemplateModel, PushTemplateDto>();
    }
}
