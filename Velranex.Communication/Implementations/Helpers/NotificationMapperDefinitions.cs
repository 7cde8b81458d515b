/*
 * Registers AutoMapper maps for sending notifications and reading their history. Outgoing models
 * for template sends, external template sends, recipient pairs, resends and attachments map to
 * request DTOs. Sent-notification responses, with their parts and their e-mail, SMS and push
 * entries, map back to models.
 */
using AutoMapper;
using Velranex.Communication.Dtos.Common;
using Velranex.Communication.Dtos.Request;
using Velranex.Communication.Dtos.Response;
using Velranex.Communication.Models;
using EmailAttachment = Velranex.Communication.Models.EmailAttachment;

namespace Velranex.Communication.Implementations.Helpers;

public class NotificationMapperDefinitions : Profile
{
    public NotificationMapperDefinitions()
    {
        CreateMap<SendTemplateNotification, SendTemplateNotificationRequest>();
        CreateMap<EmailAttachment, Dtos.Common.EmailAttachment>();
        CreateMap<SendExternalTemplateNotification, SendExternalTemplateNotificationRequest>();
        CreateMap<EmailAddressPhoneNumberPair, EmailAddressPhoneNumberPairRequest>();
        CreateMap<ResendNotification, ResendNotificationRequest>();

        CreateMap<SentNotificationResponse, SentNotification>();
        CreateMap<SentNotificationPartResponse, SentNotificationPart>();
        CreateMap<SentEmailResponse, SentEmail>();
        CreateMap<SentSmsResponse, SentSms>();
        CreateMap<SentPushResponse, SentPush>();
        // The EmailAttachment alias is the model type and Dtos.Common.EmailAttachment is the DTO,
        // so this line reverses the attachment map above.
        CreateMap<Dtos.Common.EmailAttachment, EmailAttachment>();
    }
}
