using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Models.User.Preferences;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Shared.User;
using Velranex.Core.Models.UserCreationPackage;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// The signed-in user's own data and other users' base data.
    /// </summary>
    public interface IUserService
    {
        Task<User?> GetOwnUser(BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<List<UserBaseData>> GetUserBaseData(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> RequestChangeUserPassword(string username, string returnUrl, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<UserProfile?> GetUserProfile(BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<UserProfile?> GetUserProfile(int userId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<UserBaseData?> GetUserBaseDataById(int entryId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<UserPreferences?> GetOwnUserPreferences(BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> SetOwnLanguagePreferences(string language, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> ChangePassword(string username, PasswordChange passwordChange, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> ChangePasswordWithToken(string resetToken, string newPassword, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<(byte[], string)> GetProfilePicture(int attachmentId);

        Task<(byte[], string)> GetDefaultProfilePicture();

        /// <summary>
        /// Users (id, username, role ids) that the query's filters select.
        /// </summary>
        Task<List<User>> GetUsers(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Stores the user's profile: with the original only the parts that differ from it are
        /// sent, without it the whole profile.
        /// </summary>
        Task<bool> UpdateUserProfile(int userId, UserProfile? originalUserProfile = null, UserProfile? UserProfile = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> SetNotificationPreferences(int userId, NotificationSettings? notificationSettings, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<bool> EditUsername(int userId, string newUsername, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        Task<long> GetUserBaseDataCount(QueryObject query, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Another user's preferences, e.g. to edit their notification settings.
        /// </summary>
        Task<UserPreferences?> GetUserPreferences(int userId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Gives the user a new generated password and returns it, or null when the call fails.
        /// </summary>
        Task<string?> ResetPassword(int userId, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Creates a user with the given roles; returns the new user, or null when the call fails.
        /// </summary>
        Task<User?> CreateUser(CreateUser user, List<string> roles, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Registers a user through a user creation package, with the relationships and the tags
        /// the package's form selected. Returns the password the backend generated (empty when the
        /// registration gave one), or null when the call fails.
        /// </summary>
        Task<string?> RegisterUser(UserCreationPackage package, UserRegistration registration, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
