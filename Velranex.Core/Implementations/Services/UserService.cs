/*
 * Calls the backend's user endpoints for the own user, profiles, base data, preferences,
 * usernames, passwords, user creation and registration, and downloads profile pictures. Most calls
 * use the authenticated client; the reset-link request and both password changes use the public
 * client instead. Each JSON call runs in the same order: send, let the error service run the
 * callback for the result kind, then return data or success, with data only when the result is
 * successful. Pictures take a separate path through GetFile, a plain HttpClient GET with a bearer
 * header from the authentication service. Its bad statuses and HttpRequestExceptions come back as
 * an empty byte array.
 */
using System.Net.Http.Headers;
using Velranex.Core.Dtos.General;
using Velranex.Core.Dtos.User.Request;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Models.User.Preferences;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Shared.User;
using Velranex.Core.Models.UserCreationPackage;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Client of the "user" endpoints; pictures come as raw files from "attachment".
    /// </summary>
    public class UserService : IUserService
    {
        private const string USER_PATH = "user";
        private const string PROFILE_PATH = "profile";
        private const string BASE_DATA_PATH = "base_data";
        private const string PREFERENCES_PATH = "preferences";
        private const string LANGUAGE_PATH = "language";
        private const string OWN_PATH = "own";
        private const string REQUEST_PASSWORD_CHANGE_PATH = "request_password_change";
        private const string CHANGE_PASSWORD_PATH = "change_password";
        private const string CHANGE_PASSWORD_WITH_TOKEN_PATH = "change_password_with_token";
        private const string ATTACHMENT_PATH = "attachment";
        private const string DEFAULT_PROFILE_PICTURE_PATH = "default_profile_picture";
        /// <summary>
        /// Used for every failed download and for an answer without a Content-Type header.
        /// </summary>
        private const string DEFAULT_MIME_TYPE = "application/octet-stream";
        private const string NOTIFICATION_PATH = "notification";
        private const string USERNAME_PATH = "username";
        private const string COUNT_PATH = "count";
        private const string RESET_PASSWORD_PATH = "reset_password";
        private const string REGISTRATION_PATH = "registration";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        /// <summary>
        /// Sends without a login token; used for the reset-link request and both password changes.
        /// </summary>
        private readonly IApiClientServiceV2 publicApiClient;
        private readonly IErrorService errorService;
        /// <summary>
        /// Supplies the bearer token for picture downloads.
        /// </summary>
        private readonly IAuthenticationService authentication;
        /// <summary>
        /// Only GetFile uses this client. GetFile passes relative paths such as attachment/42,
        /// which HttpClient can send only when its BaseAddress is set.
        /// </summary>
        private readonly HttpClient httpClient;

        public UserService(IAuthenticatedApiClientServiceV2 apiClient, IApiClientServiceV2 publicApiClient, IErrorService errorService, IAuthenticationService authentication, HttpClient httpClient)
        {
            this.apiClient = apiClient;
            this.publicApiClient = publicApiClient;
            this.errorService = errorService;
            this.authentication = authentication;
            this.httpClient = httpClient;
        }

        public async Task<User?> GetOwnUser(BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // GET user/own, with the answer mapped from UserResponse to User; null on failure.
            var result = await apiClient.SendAuthenticatedRequest<UserResponse, User>(HttpMethod.Get, new List<string> { USER_PATH, OWN_PATH });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<List<UserBaseData>> GetUserBaseData(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // GET user/base_data with the query's parameters; a null query sends none.
            var result = await apiClient.SendAuthenticatedRequest<List<UserBaseDataResponse>, List<UserBaseData>>(HttpMethod.Get, new List<string> { USER_PATH, BASE_DATA_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // Failure or missing data gives an empty list, never null.
            return result.IsSuccessful && result.Data != null ? result.Data : new List<UserBaseData>();
        }

        /// <summary>
        /// Asks for a reset link for the user; the link leads back to the given address with a
        /// ResetToken parameter.
        /// </summary>
        public async Task<bool> RequestChangeUserPassword(string username, string returnUrl, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The body is an anonymous object with Username and ReturnUrl, sent through the public
            // client with no login token.
            var result = await publicApiClient.SendJsonRequest(HttpMethod.Post, new List<string> { USER_PATH, REQUEST_PASSWORD_CHANGE_PATH }, new { Username = username, ReturnUrl = returnUrl });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<UserProfile?> GetUserProfile(BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // GET user/profile for the signed-in user; the overload below adds an id segment.
            var result = await apiClient.SendAuthenticatedRequest<UserProfileResponse, UserProfile>(HttpMethod.Get, new List<string> { USER_PATH, PROFILE_PATH });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        /// <summary>
        /// Another user's profile, e.g. a patient's, from "user/profile/{id}".
        /// </summary>
        public async Task<UserProfile?> GetUserProfile(int userId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // For example, userId 42 gives the path user/profile/42.
            var result = await apiClient.SendAuthenticatedRequest<UserProfileResponse, UserProfile>(HttpMethod.Get, new List<string> { USER_PATH, PROFILE_PATH, userId.ToString() });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<UserBaseData?> GetUserBaseDataById(int entryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // GET user/base_data/{entryId}, with the entry id sent as one path segment.
            var result = await apiClient.SendAuthenticatedRequest<UserBaseDataResponse, UserBaseData>(HttpMethod.Get, new List<string> { USER_PATH, BASE_DATA_PATH, entryId.ToString() });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<UserPreferences?> GetOwnUserPreferences(BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // GET user/preferences without an id reads the signed-in user's own preferences;
            // GetUserPreferences adds an id.
            var result = await apiClient.SendAuthenticatedRequest<UserPreferencesResponse, UserPreferences>(HttpMethod.Get, new List<string> { USER_PATH, PREFERENCES_PATH });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<bool> SetOwnLanguagePreferences(string language, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // PATCH user/preferences/language with the code wrapped in a SingleStringDto. Only the
            // backend copy changes; the current culture is not touched here.
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string> { USER_PATH, PREFERENCES_PATH, LANGUAGE_PATH }, new SingleStringDto { String = language });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        /// <summary>
        /// Sent without a login token, so that a user who must change the password at sign-in
        /// can do it.
        /// </summary>
        public async Task<bool> ChangePassword(string username, PasswordChange passwordChange, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The username in the body names the account, since no token does; both the old and
            // the new password are sent.
            var request = new PasswordChangeRequest { Username = username, OldPassword = passwordChange.OldPassword, NewPassword = passwordChange.NewPassword };
            var result = await publicApiClient.SendJsonRequest(HttpMethod.Post, new List<string> { USER_PATH, CHANGE_PASSWORD_PATH }, request);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> ChangePasswordWithToken(string resetToken, string newPassword, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // The token is the ResetToken from the link requested through
            // RequestChangeUserPassword.
            var result = await publicApiClient.SendJsonRequest(HttpMethod.Post, new List<string> { USER_PATH, CHANGE_PASSWORD_WITH_TOKEN_PATH }, new { Token = resetToken, NewPassword = newPassword });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        /// <summary>
        /// For example, attachmentId 42 gives attachment/42; see GetFile for what a failure
        /// returns.
        /// </summary>
        public Task<(byte[], string)> GetProfilePicture(int attachmentId) => GetFile($"{ATTACHMENT_PATH}/{attachmentId}");

        /// <summary>
        /// The same download, for the fixed attachment/default_profile_picture path.
        /// </summary>
        public Task<(byte[], string)> GetDefaultProfilePicture() => GetFile($"{ATTACHMENT_PATH}/{DEFAULT_PROFILE_PICTURE_PATH}");

        public async Task<List<User>> GetUsers(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // GET user with the query's parameters, mapped from UserResponse to User; failure or
            // missing data gives an empty list.
            var result = await apiClient.SendAuthenticatedRequest<List<UserResponse>, List<User>>(HttpMethod.Get, new List<string> { USER_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful && result.Data != null ? result.Data : new List<User>();
        }

        /// <summary>
        /// A PATCH of "user/profile/{id}"; the body holds the changed profile parts (all of them
        /// when no original is given).
        /// </summary>
        public async Task<bool> UpdateUserProfile(int userId, UserProfile? originalUserProfile = null, UserProfile? UserProfile = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Callers must pass UserProfile, since the ! only silences the nullable warning. When
            // originalUserProfile is given, the body is what
            // ObjectDiffGenerator.GetChangedProperties builds from the two profiles.
            object body = originalUserProfile == null ? UserProfile! : ObjectDiffGenerator.GetChangedProperties(originalUserProfile, UserProfile!);
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string> { USER_PATH, PROFILE_PATH, userId.ToString() }, body);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        /// <summary>
        /// Without settings there is nothing to store, and nothing is sent.
        /// </summary>
        public async Task<bool> SetNotificationPreferences(int userId, NotificationSettings? notificationSettings, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Returns true without any request, and no callback runs in this case.
            if (notificationSettings == null)
                return true;

            // PATCH user/preferences/{userId}/notification with the settings as the body.
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string> { USER_PATH, PREFERENCES_PATH, userId.ToString(), NOTIFICATION_PATH }, notificationSettings);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<bool> EditUsername(int userId, string newUsername, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // PATCH user/username/{userId}, with the new name wrapped in a SingleStringDto.
            var result = await apiClient.SendAuthenticatedJsonRequest(HttpMethod.Patch, new List<string> { USER_PATH, USERNAME_PATH, userId.ToString() }, new SingleStringDto { String = newUsername });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful;
        }

        public async Task<long> GetUserBaseDataCount(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // GET user/base_data/count. Failure gives 0, which alone cannot be told apart from no
            // matches.
            var result = await apiClient.SendAuthenticatedRequest<long, long>(HttpMethod.Get, new List<string> { USER_PATH, BASE_DATA_PATH, COUNT_PATH }, null, query?.GetQueryParams());
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : 0;
        }

        public async Task<UserPreferences?> GetUserPreferences(int userId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Same as GetOwnUserPreferences, with the user id as an extra path segment.
            var result = await apiClient.SendAuthenticatedRequest<UserPreferencesResponse, UserPreferences>(HttpMethod.Get, new List<string> { USER_PATH, PREFERENCES_PATH, userId.ToString() });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        public async Task<string?> ResetPassword(int userId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // POST user/reset_password/{userId} with no body. The answer's NewPassword is
            // returned, or null on failure or when the answer has no data.
            var result = await apiClient.SendAuthenticatedRequest<ResetPasswordResponse, ResetPasswordResponse>(HttpMethod.Post, new List<string> { USER_PATH, RESET_PASSWORD_PATH, userId.ToString() });
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data?.NewPassword : null;
        }

        public async Task<User?> CreateUser(CreateUser user, List<string> roles, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // For example, an empty social security number is sent as null rather than "", while
            // the other fields go as given.
            var request = new UserRequest
            {
                Username = user.Username,
                PersonName = user.PersonName,
                EmailAddress = user.EmailAddress,
                SocialSecurityNumber = string.IsNullOrEmpty(user.SocialSecurityNumber) ? null : user.SocialSecurityNumber,
                Password = user.Password,
                Roles = roles
            };
            // POST user; the created user comes back mapped from UserResponse to User, or null on
            // failure.
            var result = await apiClient.SendAuthenticatedJsonRequest<UserResponse, User>(HttpMethod.Post, new List<string> { USER_PATH }, request);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            return result.IsSuccessful ? result.Data : null;
        }

        /// <summary>
        /// The required fields and the filled optional ones travel by field name; a password is
        /// sent only when the registration gave one.
        /// </summary>
        public async Task<string?> RegisterUser(UserCreationPackage package, UserRegistration registration, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null)
        {
            // Keys become their ToString text, so the request's field dictionary is keyed by those
            // strings.
            var fields = registration.RequiredRegistrationFields.ToDictionary(x => x.Key.ToString(), x => x.Value);
            foreach (var (field, value) in registration.OptionalRegistrationFields)
            {
                // Null and empty-string values are dropped. A filled optional field overwrites a
                // required one whose key text is the same.
                if (value is not null && value is not "")
                    fields[field.ToString()] = value;
            }

            // registration.CreateRelationships must not be null, since Select runs on it. Each
            // entry becomes a request carrying its upper, lower and type ids and its tag ids.
            var request = new UserRegistrationRequest
            {
                UserCreationPackageId = package.EntryId,
                RegistrationFields = fields,
                Password = string.IsNullOrEmpty(registration.Password) ? null : registration.Password,
                Roles = registration.Roles,
                TagIds = package.SelectedTagIds,
                CreateRelationships = registration.CreateRelationships
                    .Select(x => new CreateUserRelationshipRequest { UpperId = x.UpperId, LowerId = x.LowerId, TypeId = x.TypeId, TagIds = x.TagIds })
                    .ToList()
            };
            // The answer is read as ResetPasswordResponse, the same shape as the reset call's
            // answer.
            var result = await apiClient.SendAuthenticatedJsonRequest<ResetPasswordResponse, ResetPasswordResponse>(HttpMethod.Post, new List<string> { USER_PATH, REGISTRATION_PATH }, request);
            await errorService.ProcessCallbacks(result, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);
            // There are three outcomes: failure gives null, success with a NewPassword gives that
            // password, and success without one gives "". An empty string therefore still means
            // the registration went through.
            return result.IsSuccessful ? result.Data?.NewPassword ?? string.Empty : null;
        }

        /// <summary>
        /// Returns the body bytes and their media type. A bad status or an HttpRequestException
        /// gives an empty array with DEFAULT_MIME_TYPE instead of throwing.
        /// </summary>
        private async Task<(byte[], string)> GetFile(string path)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, path);
            // The Authorization header is added only when a token exists; otherwise the request
            // goes without one.
            var token = await authentication.GetLoginToken();
            if (token != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.Value);

            // Only HttpRequestException is caught. Other exceptions, such as the
            // TaskCanceledException of a timeout, reach the caller.
            try
            {
                var response = await httpClient.SendAsync(request);
                // A non-success status, e.g. 404, returns the same empty result as a network
                // failure.
                if (!response.IsSuccessStatusCode)
                    return (Array.Empty<byte>(), DEFAULT_MIME_TYPE);

                // For example, a Content-Type of image/png gives image/png; parameters such as
                // charset are not part of MediaType.
                return (await response.Content.ReadAsByteArrayAsync(), response.Content.Headers.ContentType?.MediaType ?? DEFAULT_MIME_TYPE);
            }
            catch (HttpRequestException)
            {
                return (Array.Empty<byte>(), DEFAULT_MIME_TYPE);
            }
        }
    }
}
