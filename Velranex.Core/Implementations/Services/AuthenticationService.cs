/*
 * Posts the credentials to auth/login and passes the result to the error service with only the
 * caller's logic-error callback; on success it stores the returned token and announces it.
 * GetLoginToken looks in memory, then in session storage, then in local storage. Logout clears all
 * three and announces null. LoginStateChanged receives the new token or null and is raised
 * synchronously.
 */
using Velranex.Core.Dtos.Authentication;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Authentication;
using Velranex.Core.Models.General;
using static Velranex.Core.Interfaces.Services.IAuthenticationService;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Signs in at "auth/login". The token is kept in local storage when the user asks to be
    /// remembered, otherwise in session storage. The token of this sign-in is also held in memory,
    /// so that those who re-read it on LoginStateChanged have it before Login returns.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        private const string AUTH_PATH = "auth";
        private const string LOGIN_PATH = "login";
        private const string TOKEN_STORAGE_KEY = "loginToken";

        private readonly IApiClientServiceV2 apiClient;
        private readonly IStorageServiceFactory storageFactory;
        private readonly IErrorService errorService;
        private LoginToken? loginToken;

        public event LoginStateChangedHandler LoginStateChanged;

        public bool UserLoggedOutManually { get; private set; }

        public AuthenticationService(IApiClientServiceV2 apiClient, IStorageServiceFactory storageFactory, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.storageFactory = storageFactory;
            this.errorService = errorService;
        }

        public async Task<LoginToken?> Login(string username, string password, bool rememberMe = false, Func<BackendResult, Task>? responseHasLogicErrorCallback = null)
        {
            var result = await apiClient.SendJsonRequest<LoginTokenResponse, LoginToken>(
                HttpMethod.Post,
                new List<string> { AUTH_PATH, LOGIN_PATH },
                new { Username = username, Password = password });

            // The callback is wrapped in a lambda to fit the BackendResultDelegate parameter; when
            // none is given, no logic-error callback is passed.
            await errorService.ProcessCallbacks(result, onLogicError: responseHasLogicErrorCallback == null ? null : r => responseHasLogicErrorCallback(r));

            // A successful answer without data counts as a failure: nothing is stored and no event
            // is raised.
            if (!result.IsSuccessful || result.Data == null)
                return null;

            var storage = storageFactory.GetStorageService(rememberMe ? StorageType.Local : StorageType.Session);
            await storage.SetItem(TOKEN_STORAGE_KEY, result.Data);
            loginToken = result.Data;
            // UserLoggedOutManually goes back to false before the event, so handlers see the new
            // state.
            UserLoggedOutManually = false;
            LoginStateChanged?.Invoke(result.Data);
            return result.Data;
        }

        public async Task<LoginToken?> GetLoginToken()
        {
            // Memory comes first, so a token from Login in this instance wins over stored ones.
            // Session storage is read before local, so a token that wasn't remembered wins over a
            // remembered one.
            return loginToken ?? await storageFactory.GetStorageService(StorageType.Session).GetItem<LoginToken>(TOKEN_STORAGE_KEY)
                   ?? await storageFactory.GetStorageService(StorageType.Local).GetItem<LoginToken>(TOKEN_STORAGE_KEY);
        }

        public async Task<bool> Logout()
        {
            // Both storages are cleared because the remember choice made at login is not recorded;
            // the method always returns true.
            await storageFactory.GetStorageService(StorageType.Session).RemoveItem(TOKEN_STORAGE_KEY);
            await storageFactory.GetStorageService(StorageType.Local).RemoveItem(TOKEN_STORAGE_KEY);
            loginToken = null;
            UserLoggedOutManually = true;
            LoginStateChanged?.Invoke(null);
            return true;
        }
    }
}
