using Velranex.Core.Models.Authentication;
using Velranex.Core.Models.General;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Signs the user in and out and keeps the login token.
    /// </summary>
    public interface IAuthenticationService
    {
        delegate void LoginStateChangedHandler(LoginToken? loginToken);

        event LoginStateChangedHandler LoginStateChanged;

        /// <summary>
        /// True after the user signed out by hand, so the login page gets no return address.
        /// </summary>
        bool UserLoggedOutManually { get; }

        Task<LoginToken?> Login(string username, string password, bool rememberMe = false, Func<BackendResult, Task>? responseHasLogicErrorCallback = null);

        Task<LoginToken?> GetLoginToken();

        Task<bool> Logout();
    }
}
