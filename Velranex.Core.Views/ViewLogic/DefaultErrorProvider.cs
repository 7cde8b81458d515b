using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using System.Linq.Expressions;
using System.Text;
using System.Web;

namespace Velranex.Core.Views.ViewLogic
{
  /// <summary>
  /// Contains methods for showing default bevahior of error handling.
  /// </summary>
  public static class DefaultErrorProvider
  {
    /// <summary>
    /// Shows default info and warning message.
    /// <br/>
    /// Details: This is a simple toast message, that contains the message and parameters from the BackendResult.
    /// </summary>
    /// <param name="response"></param>
    /// <param name="popupService"></param>
    /// <returns></returns>
    public static Task ShowDefaultOnlyInfoWarningMessages(Models.General.BackendResult response, PopupService popupService)
    {
      // Check error-status and show toast.
      switch (response.Result)
      {
        case Shared.General.ApiResult.Info:
          // Only Info and Warning produce a toast; success and error results are silently ignored
          // here.
          popupService.ShowToast<CoreLanguageModel>(ToastType.Info, x => GetResultMessages(x.General.Information, response.Parameters));
          break;
        case Shared.General.ApiResult.Warning:
          popupService.ShowToast<CoreLanguageModel>(ToastType.Warning, x => GetResultMessages(x.General.Warning, response.Parameters));
          break;
        default:
          break;
      }

      return Task.CompletedTask;
    }

    /// <summary>
    /// Shows default success message from Backend for successful HTTP-Requests (2xx)
    /// </summary>
    /// <remarks>
    /// Shows success message based on Backend response.
    /// </remarks>
    /// <typeparam name="T">The Language Model which contains success message</typeparam>
    /// <param name="msg">success message</param>
    /// <param name="response"></param>
    /// <param name="popupService"></param>
    /// <returns></returns>
    public static Task ShowDefaultSuccessMessage<T>(Expression<Func<T, string>> msg, Models.General.BackendResult response, PopupService popupService) where T : LanguageModelBase
    {
      // The expression is compiled on each call; only the compiled delegate is used.
      return ShowDefaultOperationSuccessMessage(response, popupService, msg.Compile());
    }

    /// <summary>
    /// Shows default success message from Backend.
    /// </summary>
    /// <remarks>
    /// Please use <see cref="ShowDefaultCreateSuccessMessage(Models.General.BackendResult, PopupService)"/>, <see cref="ShowDefaultEditSuccessMessage(Models.General.BackendResult, PopupService)"/> 
    /// or <see cref="ShowDefaultDeleteSuccessMessage(Models.General.BackendResult, PopupService)"/> or
    /// <see cref="ShowDefaultSuccessMessage{T}(Expression{Func{T, string}}, Models.General.BackendResult, PopupService)"/> if your endpoint has other defaults.
    /// </remarks>
    /// <param name="response"></param>
    /// <param name="popupService"></param>
    /// <returns></returns>
    public static Task ShowDefaultSuccessMessage(Models.General.BackendResult response, PopupService popupService)
    {
      return ShowDefaultOperationSuccessMessage<CoreLanguageModel>(response, popupService, x => x.General.Success);
    }

    /// <summary>
    /// Shows default create message.
    /// <br/>
    /// Should be used when entity creation was successful.
    /// </summary>
    /// <param name="response"></param>
    /// <param name="popupService"></param>
    /// <returns></returns>
    public static Task ShowDefaultCreateSuccessMessage(Models.General.BackendResult response, PopupService popupService)
    {
      return ShowDefaultOperationSuccessMessage<CoreLanguageModel>(response, popupService, x => x.General.CreateSuccess);
    }

    /// <summary>
    /// Shows default edit message.
    /// <br/>
    /// Should be used when entity editing was successful.
    /// </summary>
    /// <param name="response"></param>
    /// <param name="popupService"></param>
    /// <returns></returns>
    public static Task ShowDefaultEditSuccessMessage(Models.General.BackendResult response, PopupService popupService)
    {
      return ShowDefaultOperationSuccessMessage<CoreLanguageModel>(response, popupService, x => x.General.EditSuccess);
    }

    /// <summary>
    /// Shows default delete message.
    /// <br/>
    /// Should be used when entity deletion was successful.
    /// </summary>
    /// <param name="response"></param>
    /// <param name="popupService"></param>
    /// <returns></returns>
    public static Task ShowDefaultDeleteSuccessMessage(Models.General.BackendResult response, PopupService popupService)
    {
      return ShowDefaultOperationSuccessMessage<CoreLanguageModel>(response, popupService, x => x.General.DeleteSuccess);
    }

    /// <summary>
    /// Shows default operation message for success.
    /// <br/>
    /// Based on http-status method will be called e.g. statuscode 200,201,204
    /// <br/>
    /// Used in Create method, Edit method or Delete method.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="response"></param>
    /// <param name="popupService"></param>
    /// <param name="successMsg"></param>
    /// <returns></returns>
    private static Task ShowDefaultOperationSuccessMessage<T>(Models.General.BackendResult response, PopupService popupService, Func<T, string> successMsg) where T : LanguageModelBase
    {
      // Check result and show toast.
      switch (response.Result)
      {
        case Shared.General.ApiResult.Success:
          // Info and Warning results reuse the success text but keep their own toast type, so a
          // warning still shows the success wording.
          popupService.ShowToast<T>(ToastType.Success, x => GetResultMessages(successMsg(x), response.Parameters));
          break;
        case Shared.General.ApiResult.Info:
          popupService.ShowToast<T>(ToastType.Info, x => GetResultMessages(successMsg(x), response.Parameters));
          break;
        case Shared.General.ApiResult.Warning:
          popupService.ShowToast<T>(ToastType.Warning, x => GetResultMessages(successMsg(x), response.Parameters));
          break;
        default:
          break;
      }

      return Task.CompletedTask;
    }

    /// <summary>
    /// Shows default message for logic error.
    /// <br/>
    /// LogicError is used for handling custom exceptions thrown in Backend API Blueprint.
    /// </summary>
    /// <param name="response"></param>
    /// <param name="popupService"></param>
    /// <param name="localization">Contains default logic error messages, included in <see cref="CoreLanguageModel" /></param>
    /// <returns></returns>
    public static Task ShowDefaultLogicErrorMessage(Models.General.BackendResult response, PopupService popupService, ILocalizationService localization)
    {
      // Show Error toast.

      var message = string.Empty;
      // The toast below is always shown, whatever the result, so this should only be called for
      // error results.
      switch (response.Result)
      {
        case Shared.General.ApiResult.DatabaseError:
          {
            // A not-found type under DatabaseError gets the same text as under LogicError.
            if (response.Type == Shared.General.ApiResultType.LogicNotFoundError)
            {
              message = GetNotFoundErrorMessage(response, localization);
            }
            else
            {
              // The title is raw enum text, for example "DatabaseError: LogicConflict", followed
              // by the parameter list.
              message = GetResultMessages($"{response.Result}: {response.Type}", response.Parameters);
            }
            break;
          }
        case Shared.General.ApiResult.LogicError:
          {
            switch (response.Type)
            {
              case Shared.General.ApiResultType.LogicUnauthorizedError:
                message = localization.GetString<CoreLanguageModel>(x => x.ErrorHandlerMessages.LogicUnauthorizedErrorMessage);
                break;
              case Shared.General.ApiResultType.LogicForbiddenError:
                message = localization.GetString<CoreLanguageModel>(x => x.ErrorHandlerMessages.LogicForbiddenErrorMessage);
                break;
              case Shared.General.ApiResultType.LogicNotFoundError:
                {
                  message = GetNotFoundErrorMessage(response, localization);
                  break;
                }
              case Shared.General.ApiResultType.LogicConflict:
                {
                  // The conflicting property is compared by name with User members; a missing key
                  // gives null and falls through to the generic duplicate text.
                  if ((string)response.Parameters.GetValueOrDefault(Shared.General.ApiResultParameter.PropertyName) == nameof(Models.User.User.Username))
                  {
                    message = localization.GetString<CoreLanguageModel>(x => x.ErrorHandlerMessages.LogicDuplicateUsernameErrorMessage);
                  }
                  else if ((string)response.Parameters.GetValueOrDefault(Shared.General.ApiResultParameter.PropertyName) == nameof(Models.User.User.SocialSecurityNumber))
                  {
                    message = localization.GetString<CoreLanguageModel>(x => x.ErrorHandlerMessages.LogicDuplicateSsnErrorMessage);
                  }
                  else
                  {
                    message = localization.GetString<CoreLanguageModel>(x => x.ErrorHandlerMessages.LogicDuplicateValueErrorMessage);
                  }
                  break;
                }
              default:
                message = GetResultMessages($"{response.Result}: {response.Type}", response.Parameters);
                break;
            }
            break;
          }
        default:
          {
            // The localized default text is followed by the raw result and type, for example "<br>
            // (Error): LogicConflict".
            message = GetResultMessages(localization.GetString<CoreLanguageModel>(x => x.ErrorHandlerMessages.LogicDefaultErrorMessage) + $"<br> ({response.Result}): {response.Type}", response.Parameters);
          }
          break;
      }

      // The null fallback covers a localization lookup that returns null.
      popupService.ShowToast(new ToastSettings()
      {
        Message = message ?? localization.GetString<CoreLanguageModel>(x => x.General.SystemError),
        Type = ToastType.Error,
        ManualClose = true,
      });

      return Task.CompletedTask;
    }

    /// <summary>
    /// Shows a default message for syntax error.
    /// <br/>
    /// In this case the View throws an BadRequest because the request body is malformed. 
    /// </summary>
    /// <param name="response"></param>
    /// <param name="popupService"></param>
    /// <returns></returns>
    public static Task ShowDefaultSyntaxErrorMessage(Models.General.BackendResult response, PopupService popupService)
    {
      // Show Syntax error toast.
      switch (response.Result)
      {
        // Syntax and schema errors share one message built from the JSON syntax error details.
        case Shared.General.ApiResult.SyntaxError:
        case Shared.General.ApiResult.SchemaError:
          popupService.ShowToast(new ToastSettings()
          {
            Message = GetJsonSyntaxErrorMessage(response),
            Type = ToastType.Error,
            ManualClose = true,
          });
          break;
        default:
          break;
      }

      return Task.CompletedTask;
    }

    /// <summary>
    /// Shows a default message for unspecified error.
    /// </summary>
    /// <param name="response"></param>
    /// <param name="popupService"></param>
    /// <returns></returns>
    public static Task ShowDefaultUnspecifiedErrorMessage(Models.General.BackendResult response, PopupService popupService)
    {
      switch (response.Result)
      {
        case Shared.General.ApiResult.ErrorAPINotReachable:
          // A connection failure has no backend parameters, so fixed localized texts are used
          // instead.
          popupService.ShowToast<CoreLanguageModel>(ToastType.Error, x => GetSimpleResultMessages(x.General.DefaultError, x.General.DefaultErrorTexts.ServerConnectionError, x.General.DefaultErrorTexts.ServerConnectionErrorDescription));
          break;
        case Shared.General.ApiResult.Error:
          popupService.ShowToast(new ToastSettings()
          {
            Message = GetResultMessages($"{response.Result}: {response.Type}", response.Parameters),
            Type = ToastType.Error,
            ManualClose = true,
          });
          break;
        default:
          break;
      }

      return Task.CompletedTask;
    }

    private static string GetSimpleResultMessages(string title, string text, string description)
    {
      StringBuilder messagesBuilder = new();

      // Title, text and description are inserted without HTML encoding, so they must already be
      // safe markup.
      messagesBuilder.AppendLine($"<h5><b>{title}</b></h5><hr>");
      messagesBuilder.AppendLine($"<b>{text}<b></br>");
      messagesBuilder.AppendLine($"<p>{description}<p>");

      return messagesBuilder.ToString();
    }

    private static string GetResultMessages(string title, Dictionary<Shared.General.ApiResultParameter, object> parameters)
    {
      StringBuilder messagesBuilder = new();

      // The title is not encoded; parameter values below are, so callers control the title markup.
      messagesBuilder.AppendLine($"<b>{title}</b>");

      // Each parameter becomes one list item; a value that is a sequence of reference objects gets
      // its key as a heading and one item per element. Sequences of value types such as int do not
      // match IEnumerable<object> and are printed through ToString as a single item.
      foreach (var (key, value) in parameters)
      {
        if (value is IEnumerable<object> values)
        {
          messagesBuilder.AppendLine($"<p><b>{key}</b></p>");
          foreach (var subParameter in values)
          {
            messagesBuilder.AppendLine($"<li>{HttpUtility.HtmlEncode(subParameter?.ToString())}</li>");
          }
        }
        else
        {
          messagesBuilder.AppendLine($"<li><b>{key}</b>: {HttpUtility.HtmlEncode(value?.ToString())}</li>");
        }
      }

      return messagesBuilder.ToString();
    }

    private static string GetJsonSyntaxErrorMessage(Models.General.BackendResult response)
    {
      // Without details only the result and type are shown, for example "SyntaxError:
      // SchemaError".
      if (response.JsonSyntaxError is null)
      {
        return $"{response.Result}: {response.Type}";
      }

      StringBuilder messagesBuilder = new();

      messagesBuilder.AppendLine($"<b><h4>{response.Result}</h4></b><p>{HttpUtility.HtmlEncode(response.JsonSyntaxError.Title)}</p>");

      // The instance line appears only when non-empty.
      if (!string.IsNullOrEmpty(response.JsonSyntaxError.Instance))
      {
        messagesBuilder.AppendLine($"<b><p>{HttpUtility.HtmlEncode(response.JsonSyntaxError.Instance)}</p></b>");
      }

      if (response.JsonSyntaxError.Errors is not null)
      {
        foreach (var (parameter, subParameterList) in response.JsonSyntaxError.Errors)
        {
          messagesBuilder.AppendLine($"<b>{HttpUtility.HtmlEncode(parameter?.ToString())}</b>");
          foreach (var subParameter in subParameterList)
          {
            messagesBuilder.AppendLine($"<li>{HttpUtility.HtmlEncode(subParameter?.ToString())}</li>");
          }
        }
      }

      return messagesBuilder.ToString();
    }

    private static string GetNotFoundErrorMessage(Models.General.BackendResult response, ILocalizationService localization)
    {
      // Both user entity types map to one user-specific message; any other or missing entity type
      // uses the generic text with the entity id.
      if (response.Parameters.GetValueOrDefault(Shared.General.ApiResultParameter.EntityType) is string resultParam && (resultParam == nameof(Models.User.User) || resultParam == nameof(Models.Factoring.FpUser)))
      {
        return localization.GetString<CoreLanguageModel>(x => x.ErrorHandlerMessages.LogicUserNotFoundErrorMessage);
      }

      // HtmlEncode returns null for a null input, so a missing id is shown as "?".
      return localization.GetString<CoreLanguageModel>(x => x.ErrorHandlerMessages.LogicNotFoundErrorMessage, HttpUtility.HtmlEncode(response.Parameters.FirstOrDefault(x => x.Key == Shared.General.ApiResultParameter.EntityId).Value?.ToString()) ?? "?");
    }
  }
}
